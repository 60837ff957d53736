using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

/// What needs only the engine: store ids, coins, cards, saved settings, sounds, the button, rotation, camera.
public class GameTests
{
    [Fact]
    public void AppStoreIdsRegisterTheProductUnderItsAppStoreId()
    {
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        builder.Add(ProductType.Consumable, "gold");
        var product = Assert.Single(builder.products);
        Assert.Equal(("gold", ProductType.Consumable, "gold"), (product.id, product.type, product.storeIDs[AppleAppStore.Name]));
    }

    [Fact]
    public void CoinsAreShownAddedUsedAndKeptCurrent()
    {
        Play.Scene("GameScene");
        var coins = Play.Find<CoinsController>("Coins");
        var text = Play.Find<Text>("Coins");
        Assert.Equal("0", text.text);
        coins.AddCoins(50);
        Assert.Equal("50", text.text);
        coins.UseCoins(20);
        Assert.Equal("30", text.text);
        CoinsController.AddCoin(5);
        Engine.Frame();
        Assert.Equal("35", text.text);
        Assert.Equal(35, coins.GetCoins());
    }

    [Fact]
    public void FirstStartMakesSeventeenCardsWithRatings()
    {
        Play.Start();
        var saved = JsonUtility.FromJson<Items>(PlayerPrefsData.GetLoadItems());
        Assert.Equal(17, saved.cardsFound.Count);
        Assert.All(new[] { saved.cardsFound, saved.cardsLiked, saved.cardsRated }, list => Assert.Equal(Enumerable.Repeat(0, 17), list));
        Assert.All(saved.ratings, r => Assert.InRange(r, 10000, 24999));
        Assert.Equal(saved.ratings[16], ItemsController.GetRatings(16));
    }

    [Fact]
    public void LaterStartLoadsTheSavedCardsAndPadsAShorterList()
    {
        Play.Reset();
        var two = new List<int> { 4, 5 };
        PlayerPrefsData.SaveLoadItems(JsonUtility.ToJson(new Items { cardsFound = two, cardsLiked = two, cardsRated = two, ratings = new List<int> { 7, 8 } }));
        Engine.Load("Preload");
        Assert.Equal((5, 5, 5, 8), (ItemsController.GetCards(1), ItemsController.GetLiked(1), ItemsController.GetRated(1), ItemsController.GetRatings(1)));
        Assert.Equal((0, 0, 0), (ItemsController.GetCards(16), ItemsController.GetLiked(16), ItemsController.GetRated(16)));
        Assert.InRange(ItemsController.GetRatings(16), 10000, 24999);
        Assert.Equal(17, JsonUtility.FromJson<Items>(PlayerPrefsData.GetLoadItems()).ratings.Count);
    }

    [Fact]
    public void CardsAreAddedLikedRatedAndSetAndSaved()
    {
        Play.Start();
        int rating = ItemsController.GetRatings(2);
        ItemsController.AddCards(2, 3);
        ItemsController.AddCards(2, 1);
        ItemsController.LikeCards(2, 1);
        ItemsController.RateCards(2, 5);
        ItemsController.SetCard(6, 9);
        ItemsController.LoadItems();
        Assert.Equal((4, 1, 5, rating + 1, 9), (ItemsController.GetCards(2), ItemsController.GetLiked(2), ItemsController.GetRated(2), ItemsController.GetRatings(2), ItemsController.GetCards(6)));
    }

    [Fact]
    public void ThrowsCounterAddsOneAndResetsOnZero()
    {
        Play.Reset();
        PlayerPrefsData.SaveThrows(5);
        PlayerPrefsData.SaveThrows(1);
        Assert.Equal(2, PlayerPrefsData.GetThrows());
        PlayerPrefsData.SaveThrows(0);
        Assert.Equal(0, PlayerPrefsData.GetThrows());
    }

    [Fact]
    public void SoundsPlayAndStop()
    {
        Play.Scene("GameScene");
        Play.Printed();
        SoundsManager.Instance.PlayHit();
        Assert.Matches(@"^\[Audio\] bottleHit[12]\s*$", Play.Printed());
        Assert.True(SoundsManager.Instance.IsPlaying());
        SoundsManager.Instance.StopPlay();
        Assert.False(SoundsManager.Instance.IsPlaying());
        SoundsManager.Instance.PlayThrow();
        SoundsManager.Instance.PlayWin();
        Assert.Equal("[Audio] bottleThrow\n[Audio] win\n", Play.Printed());
        Engine.Run(26);
        Assert.False(SoundsManager.Instance.IsPlaying());
    }

    [Fact]
    public void PlayButtonGrowsToItsMultiplierAndBackAgainAndAgain()
    {
        Play.Scene("GameScene");
        var scale = GameObject.Find("PlayButton").transform;
        Engine.Run(25);
        Assert.Equal(1.2f, scale.localScale.x, 3);
        Engine.Run(25);
        Assert.Equal(1f, scale.localScale.x, 3);
        Engine.Run(25);
        Assert.Equal(1.2f, scale.localScale.y, 3);
    }

    [Fact]
    public void WheelTurnsHalfADegreeEachFrame()
    {
        Play.Scene("GameScene");
        Engine.Run(4);
        Assert.Equal(2f, GameObject.Find("Wheel").transform.eulerAngles.z);
    }

    [Fact]
    public void CameraFollowsTheCarAboveFortyPercentNeverDownAndAtXZero()
    {
        Play.Scene("GameScene");
        var car = GameObject.Find("Car").transform;
        var camera = GameObject.Find("Main Camera").transform;
        car.position = new Vector3(3, -3, 0);
        Engine.Run(20);
        Assert.Equal(0f, camera.position.y);
        car.position = new Vector3(3, 5, 0);
        Engine.Run(100);
        Assert.Equal(0f, camera.position.x);
        Assert.InRange(camera.position.y, 6f, 7f);
        float y = camera.position.y;
        car.position = new Vector3(0, -5, 0);
        Engine.Run(100);
        Assert.Equal(y, camera.position.y);
    }
}
