/*
 * Adds a builder shorthand that takes the type before the id and registers the product under the
 * same id for the Apple App Store.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;



public static class _extensions {
    public static void Add(this UnityEngine.Purchasing.ConfigurationBuilder cb, ProductType t, string code) {
        cb.AddProduct(code, t, new IDs() { { code, AppleAppStore.Name } });
    }
}
