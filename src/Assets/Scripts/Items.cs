/*
 * JsonUtility shape for the saved card data; four parallel lists indexed by card number.
 */
using System.Collections.Generic;
using UnityEngine;


[System.Serializable]
public class Items {
    [SerializeField] public List<int> cardsFound;
    [SerializeField] public List<int> cardsLiked;
    [SerializeField] public List<int> cardsRated;
    [SerializeField] public List<int> ratings;

}
