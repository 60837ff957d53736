/*
 * Keeps four per-card integer lists in static memory and mirrors every change to PlayerPrefs as
 * one JSON string. LoadItems must run first: it reads the saved JSON or builds fresh lists, pads
 * each list to 17 entries and persists the result. Until then the lists are null and any getter or
 * adder throws. Each mutator changes one entry and then saves the whole set.
 */
using UnityEngine;
using System.Collections.Generic;


public static class ItemsController {
    static List<int> loadedCards;

    static List<int> likedCards;

    static List<int> ratedCards;

    static List<int> rating;

    /// <summary>
    /// Card slot count; shorter saved lists are padded up to it, and the random card index in Iap
    /// stays below it.
    /// </summary>
    static int currentItems = 17;

    public static void LoadItems() {
        loadedCards = new List<int>();
        likedCards = new List<int>();
        ratedCards = new List<int>();
        rating = new List<int>();

        if (PlayerPrefsData.GetLoadItems() != string.Empty) {

            Items _item = JsonUtility.FromJson<Items>(PlayerPrefsData.GetLoadItems());
            loadedCards = _item.cardsFound;
            likedCards = _item.cardsLiked;
            ratedCards = _item.cardsRated;
            rating = _item.ratings;

            // Padding appends to the end so existing indexes keep their values; e.g. a saved list
            // of 15 gets zeros at indexes 15 and 16 and is then saved.
            if (loadedCards.Count < currentItems) {
                for (int i = 0, missing = currentItems - loadedCards.Count; i < missing; i++) {
                    loadedCards.Add(0);
                }

                Save();
            }

            if (likedCards.Count < currentItems) {
                for (int i = 0, missing = currentItems - likedCards.Count; i < missing; i++) {
                    likedCards.Add(0);
                }

                Save();
            }

            if (ratedCards.Count < currentItems) {
                for (int i = 0, missing = currentItems - ratedCards.Count; i < missing; i++) {
                    ratedCards.Add(0);
                }

                Save();
            }

            // Missing ratings are seeded with a random starting count from 10000 to 24999 rather
            // than zero.
            if (rating.Count < currentItems) {
                for (int i = 0, missing = currentItems - rating.Count; i < missing; i++) {
                    rating.Add(Random.Range(10000, 25000));
                }
                Save();
            }
        } else {
            // No saved data: build four lists of 17 zeros, replace each rating with a random seed
            // from 10000 to 24999, then store the JSON.
            Items _item = new Items { cardsFound = new List<int>(currentItems), cardsLiked = new List<int>(currentItems), cardsRated = new List<int>(currentItems), ratings = new List<int>(currentItems) };
            for (int i = 0; i < currentItems; i++) {
                _item.cardsFound.Add(0);
            }
            for (int i = 0; i < currentItems; i++) {
                _item.cardsLiked.Add(0);
            }

            for (int i = 0; i < currentItems; i++) {
                _item.cardsRated.Add(0);
            }

            for (int i = 0; i < currentItems; i++) {
                _item.ratings.Add(0);
            }

            loadedCards = _item.cardsFound;
            likedCards = _item.cardsLiked;
            ratedCards = _item.cardsRated;
            rating = _item.ratings;

            for (int i = 0; i < currentItems; i++) {
                rating[i] = Random.Range(10000, 25000);
            }

            string _saveObject = JsonUtility.ToJson(_item);
            PlayerPrefsData.SaveLoadItems(_saveObject);
        }

    }

    public static void AddCards(int index, int cards) {
        loadedCards[index] += cards;
        Save();
    }

    public static void LikeCards(int index, int cards) {
        likedCards[index] += cards;
        Save();
    }

    /// <summary>
    /// Adds cards to the rated count but always adds exactly one to the rating, e.g. a rating of
    /// 12000 becomes 12001 whatever cards is.
    /// </summary>
    public static void RateCards(int index, int cards) {
        ratedCards[index] += cards;
        rating[index] += 1;
        Save();
    }

    public static void SetCard(int index, int cards) {
        loadedCards[index] = cards;
        Save();
    }

    public static int GetCards(int index) {
        return loadedCards[index];
    }

    public static int GetLiked(int index) {
        return likedCards[index];
    }

    public static int GetRated(int index) {
        return ratedCards[index];
    }

    public static int GetRatings(int index) {
        return rating[index];
    }

    /// <summary>
    /// Writes the same key that PlayerPrefsData.GetLoadItems reads, serializing the live lists
    /// directly.
    /// </summary>
    static void Save() {
        string _saveObject = JsonUtility.ToJson(new Items { cardsFound = loadedCards, cardsLiked = likedCards, cardsRated = ratedCards, ratings = rating });
        PlayerPrefs.SetString("loadItems", _saveObject);
    }
}
