/*
 * Downloads a text config at startup, parses it, and acts on it. getDataWithGenericInfo reads the
 * first four lines into fields, GlobalStateData and PlayerPrefs. getDataWithSpecificInfo finds the
 * block headed by packageName, reparses it to override those defaults, sets AdController's
 * first-network flags and starts preloading. downloadFileAndScan then has AdsManager copy the
 * lists and fetches up to three icons. It then loads sceneName the first time or requests a banner
 * otherwise. The Escape key and the yes/no handlers drive the exit dialog.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadCrossadSystem : MonoBehaviour {
	public string packageName;

	public SpriteRenderer icon1;
	public SpriteRenderer icon2;
	public SpriteRenderer icon3;

    public Image eIcon1;
    public Image eIcon2;
    public Image eIcon3;

    public string sceneName;

	private bool splashhinter;
	private bool splashicons;
	private bool exiticons;

	/// <summary>
	/// The sIcon names form the image URLs, and the referredAppIcon entries are the package ids in
	/// the store links.
	/// </summary>
	private string sIcon1;
	private string sIcon2;
	private string sIcon3;

	private string referredAppIcon1;
	private string referredAppIcon2;
	private string referredAppIcon3;

	private string interstitial1;
	private string interstitial2;
	private string interstitial3;
	private string interstitial4;

    private int count;

    private string banner1;
    private string banner2;

    public GameObject exitDialogWithIcons;
    public GameObject exitDialogWithoutIcons;
    public GameObject startButton;


	public AdsManager adsManager;
	public GlobalStateData GSD;

	private string[] interstitials;
	private string[] banners;

    void Awake()
    {

        if (this.exitDialogWithIcons != null)
        {
            exitDialogWithIcons.SetActive(false);
        }
        if (this.exitDialogWithoutIcons != null)
        {
            exitDialogWithoutIcons.SetActive(false);
        }

        // StartCoroutine runs the download only up to its first yield here. GSD and adsManager
        // below are therefore set before the parsing code that uses them resumes.
        StartCoroutine(downloadFileAndScan("http://promotion2.crosspromo.example/promotion2.txt"));
        GSD = GameObject.Find("GSD").GetComponent<GlobalStateData>();
        adsManager = GameObject.Find("AdsManager").GetComponent<AdsManager>();
    }

    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            if (exiticons)
            {
                startButton.SetActive(false);
                exitDialogWithIcons.SetActive(true);
            }
        }
    }


    public void exitButtonClickedNo()
    {
        exitDialogWithIcons.SetActive(false);
        exitDialogWithoutIcons.SetActive(false);
        startButton.SetActive(true);
    }

    public void exitButtonClickedYes()
    {
        exitDialogWithIcons.SetActive(false);
        exitDialogWithoutIcons.SetActive(false);
        startButton.SetActive(true);
        Quit();
    }

    private void Quit()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            // On Android the activity is moved to the background instead of ending the process.
            AndroidJavaObject activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
            activity.Call<bool>("moveTaskToBack", true);
        }
        else
        {
            Application.Quit();
        }
    }

    void OnMouseDown()
    {
    }

    /// <summary>
    /// Each icon is fetched once and used for both the splash sprite and the exit dialog image, and
    /// both get the same store link.
    /// </summary>
    IEnumerator downloadImgSplash(string url, SpriteRenderer holder, string referredApp, Image exitIcon)
    {
        Texture2D texture = new Texture2D(1, 1);

        WWW www = new WWW(url);
        yield return www;

        // LoadImageIntoTexture resizes the 1x1 texture to the image's size, so the sprite
        // rectangle below covers the whole image with a centred pivot.
        www.LoadImageIntoTexture(texture);

        Sprite image = Sprite.Create(texture, new Rect(0.0f, 0.0f, texture.width, texture.height), new Vector2(0.5f, 0.5f));

        if (this.splashicons)
        {
            holder.sprite = image;
            holder.GetComponent<WebLauncher>().URL = "market://details?id=" + referredApp;
        } else
        {
            holder.gameObject.SetActive(false);
        }

        if (this.exiticons)
        {
            exitIcon.sprite = image;
            exitIcon.GetComponent<WebLauncher>().URL = "market://details?id=" + referredApp;
        } else
        {
            exitIcon.gameObject.SetActive(false);
        }
    }

    IEnumerator downloadFileAndScan(string url)
    {
        // Start a download of the given URL
        WWW www = new WWW(url);

        // wait until the download is done
        yield return www;

        // This order matters. The specific pass overrides the generic one, then sets the network
        // flags and preloads. Only after both does AdsManager copy the lists from GSD.
        getDataWithGenericInfo(www.text);    
        getDataWithSpecificInfo(www.text);
        adsManager.loadCrossadSystemData();
        if (this.splashicons || this.exiticons)
        {
            if (this.icon1 != null && this.eIcon1 != null)
            {
                StartCoroutine(downloadImgSplash("http://promotion.crosspromo.example/" + this.sIcon1 + ".png", this.icon1, this.referredAppIcon1, this.eIcon1));
            }

            if (this.icon2 != null && this.eIcon2 != null)
            {
                StartCoroutine(downloadImgSplash("http://promotion.crosspromo.example/" + this.sIcon2 + ".png", this.icon2, this.referredAppIcon2, this.eIcon2));
            }

            if (this.icon3 != null && this.eIcon3 != null)
            {
                StartCoroutine(downloadImgSplash("http://promotion.crosspromo.example/" + this.sIcon3 + ".png", this.icon3, this.referredAppIcon3, this.eIcon3));
            }
        }

        // interstitialShown lives on the persistent GlobalStateData, so sceneName loads at most
        // once. Later runs request a banner and call GooglePlayGamesScript.StartGPGS.
        if (!GlobalStateData.Instance.interstitialShown && splashhinter)
        {
            SceneManager.LoadScene(this.sceneName);
            GlobalStateData.Instance.interstitialShown = true;

        }
        else
        {
            if (AdController.AdmobFirstBanner)
                AdsManager.Instance.RequestBanner();
            else
                AdsManager.Instance.RequestBannerFacebook();
            GooglePlayGamesScript.StartGPGS();

        }
    }
	
	/// <summary>
	/// Only the exact lowercase string true gives true. Anything else, including True, gives false.
	/// </summary>
	private bool str2bool(string str){
		bool sbool = false;

		if (str.Equals ("true")) {
			sbool = true;
		}	
			
		return sbool;	
	}
	
	private void getDataWithSpecificInfo(string file){
		string[] lines = file.Split ('\n');
		int actualLine = 4;
        int num_lines = lines.Length;
		bool endSearching = (actualLine >= num_lines) ? true : false;

		while(!endSearching){
			if(lines[actualLine].Equals(string.Empty)){
				actualLine++;
			}

			endSearching = (actualLine >= num_lines) ? true : false;

			if(endSearching){
				break;
			}

			// On a match, the lines after the name go through the generic reader and overwrite the
			// defaults.
			if(packageName.Equals(lines[actualLine])){
				//getting all stuff from specific case
				getDataWithGenericInfo(removeLinesFromStr(file,actualLine+1));
			
				break;
			}

			actualLine += 5;

			endSearching = (actualLine >= num_lines) ? true : false;
		}

        // The first entry that is admob or facebook decides the order, and other names are
        // skipped. With no match, the flag keeps its value. Example: unity, facebook, admob sets
        // the flag to false.
        for (int i = 0; interstitials != null && i < interstitials.Length; i++)
        {
            if (interstitials[i].Equals("admob"))
            {
                AdController.AdmobFirstInsterstitial = true;
                break;
            }
            else if (interstitials[i].Equals("facebook"))
            {
                AdController.AdmobFirstInsterstitial = false;
                break;
            }
        }

        for (int i = 0; banners != null && i < banners.Length; i++)
        {
            if (banners[i].Equals("admob"))
            {
                AdController.AdmobFirstBanner = true;
                break;
            }
            else if (banners[i].Equals("facebook"))
            {
                AdController.AdmobFirstBanner = false;
                break;
            }
        }

        // Runs after the flags are set, because AdPreloader picks its network from
        // AdmobFirstInsterstitial.
        FindObjectOfType<AdPreloader>().Load();
    }

	private string removeLinesFromStr(string str, int lines){
		string[] auxLineVec = str.Split ('\n');
		string result = string.Empty;

		if (auxLineVec.Length >= lines) {
			for (int i = lines; i < auxLineVec.Length; i++) {
				result += auxLineVec[i]+"\n";
			}
		}

		return result;
	}
	
	/// <summary>
	/// Needs at least four lines. A shorter text leaves the fields and GSD unchanged.
	/// </summary>
	private void getDataWithGenericInfo(string file){
		string[] lines = file.Split ('\n');

		if (lines.Length >= 4) {
			//splash config type
			string[] sources = lines[0].Split('-');
			if(sources.Length == 3){
				string[] splash1ConfStr = sources[0].Split('_');
				string[] splash2ConfStr = sources[1].Split('_');
				string[] splash3ConfStr = sources[2].Split('_');

				if(splash1ConfStr.Length == 2){
					this.splashhinter = str2bool(splash1ConfStr[1]);
				}

				if(splash2ConfStr.Length == 2){
					this.splashicons = str2bool(splash2ConfStr[1]);
				}
	
				if(splash3ConfStr.Length == 2){
					this.exiticons = str2bool(splash3ConfStr[1]);
				}
			}else{
				this.splashhinter = false;
				this.splashicons = false;
				this.exiticons = false;
			}

			//icon names
			string[] iconnames = lines[1].Split('-');
			if(iconnames.Length == 3){
				this.referredAppIcon1 = iconnames[0];
				this.referredAppIcon2 = iconnames[1];
				this.referredAppIcon3 = iconnames[2];
			}else{
				this.referredAppIcon1 = string.Empty;
				this.referredAppIcon2 = string.Empty;
				this.referredAppIcon3 = string.Empty;
			}

			//image names
			string[] imagenames = lines[2].Split('-');
			if(imagenames.Length == 4){
				this.sIcon1 = imagenames[1];
				this.sIcon2 = imagenames[2];
				this.sIcon3 = imagenames[3];
			}else{
				this.sIcon1 = string.Empty;
				this.sIcon2 = string.Empty;
				this.sIcon3 = string.Empty;
			}

            string[] sources2 = lines[3].Split('/');

            if (sources2.Length == 2)
            {
                interstitials = sources2[0].Split('-');

                PlayerPrefs.SetInt("interstitial_Length", interstitials.Length);
                GSD.inters = interstitials.Length;
                GSD.inters_str = new string[interstitials.Length];
                for (int i = 0; i < interstitials.Length; i++)
                {
                    Debug.Log("Inter nº"+i+": " +interstitials[i]);
                    PlayerPrefs.SetString("interstitial_" + i, interstitials[i]);
                    GSD.inters_str[i] = interstitials[i];
                }

                this.banners = sources2[1].Split('-');

                GSD.banners = banners.Length;
                GSD.banners_str = new string[banners.Length];

                PlayerPrefs.SetInt("banner_Length", banners.Length);
                for (int i = 0; i < banners.Length; i++)
                {
                    PlayerPrefs.SetString("banner_" + i, banners[i]);
                    GSD.banners_str[i] = banners[i];
                }
            } else
            {
                PlayerPrefs.SetInt("interstitial_Length", 0);
                PlayerPrefs.SetInt("banner_Length", 0);
            }
                       
		}
	}
}
