using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadInterstitialAD : MonoBehaviour {
	public string packageName;

	public SpriteRenderer interstitial;

	private bool splashhinter;
	private bool splashicons;
	private bool exiticons;

	private string sInter;
	private string sIcon1;
	private string sIcon2;
	private string sIcon3;

	private string referredAppIcon1;
	private string referredAppIcon2;
	private string referredAppIcon3;

	public string sceneName;

    public bool bannerUpInSplash;

    void Start()
    {
        StartCoroutine(downloadFileAndScan("http://promotion2.crosspromo.example/promotion2.txt"));
    }

    void Update()
    {
        // Leaving by Escape requests a banner at the edge set by bannerUpInSplash before the scene
        // changes.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (AdController.AdmobFirstBanner)
                AdsManager.Instance.RequestBanner(bannerUpInSplash);
            else
                AdsManager.Instance.RequestBannerFacebook(bannerUpInSplash);
            GooglePlayGamesScript.StartGPGS();
            SceneManager.LoadScene(this.sceneName);
        }
    }

    IEnumerator downloadFileAndScan(string url)
	{
		// Start a download of the given URL
		WWW www = new WWW (url);
		
		// wait until the download is done
		yield return www;
		
		getDataWithGenericInfo (www.text);
		getDataWithSpecificInfo (www.text);

		// The image links to the first referred package, the same one as the first icon.
		StartCoroutine (downloadImg("http://promotion.crosspromo.example/"+this.sInter+".jpg", this.interstitial, this.referredAppIcon1));

    }

	IEnumerator downloadImg(string url, SpriteRenderer holder, string referredApp)
	{
		Texture2D texture = new Texture2D(1, 1);
		
		WWW www = new WWW (url);
		yield return www;
		
		www.LoadImageIntoTexture (texture);
		
		Sprite image = Sprite.Create(texture, new Rect(0.0f, 0.0f, texture.width, texture.height), new Vector2(0.5f,0.5f));
		
		// LoadImageIntoTexture resized the texture, so the sprite covers the full image with a
		// centred pivot.
		holder.sprite = image;

		holder.GetComponent<WebLauncher> ().URL = "market://details?id="+referredApp;
		
	}

	/// <summary>
	/// Only the exact lowercase string true gives true. Anything else gives false.
	/// </summary>
	private bool str2bool(string str){
		bool sbool = false;
		
		if (str.Equals ("true")) {
			sbool = true;
		}	
		
		return sbool;	
	}
	
	/// <summary>
	/// Uses the same block search as LoadCrossadSystem, but doesn't set network flags or preload
	/// ads.
	/// </summary>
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
			
			if(packageName.Equals(lines[actualLine])){
				//getting all stuff from specific case
				getDataWithGenericInfo(removeLinesFromStr(file,actualLine+1));
				
				break;
			}
			
			actualLine += 5;
			
			endSearching = (actualLine >= num_lines) ? true : false;
		}
	}
	
	/// <summary>
	/// Returns the lines from index lines onward, each followed by a newline, or empty when there
	/// are fewer lines.
	/// </summary>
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
	
	private void getDataWithGenericInfo(string file){
		string[] lines = file.Split ('\n');

		// Three lines are enough here because the ad order line isn't read.
		if (lines.Length >= 3) {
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
			// Index 0 names the interstitial image, and the rest name the three icons.
			if(imagenames.Length == 4){
				this.sInter = imagenames[0];
				this.sIcon1 = imagenames[1];
				this.sIcon2 = imagenames[2];
				this.sIcon3 = imagenames[3];
			}else{
				this.sIcon1 = string.Empty;
				this.sIcon2 = string.Empty;
				this.sIcon3 = string.Empty;
			}
		}
	}
}
