/*
 * Plain data record for one character type: its name, purchase and sell prices, currency drop
 * count, pool pre-allocation size, editor prefab name and scale, and power rating. The constructor
 * copies each argument straight into the field of the same meaning, with no checks or defaults.
 */
using UnityEngine;
using System.Xml.Serialization;
/*
------------------
CHARACTER-SPECIFIC
------------------
*/
namespace GlobalDefines
{
    /// <summary>
    /// Instances are read by character index elsewhere; the build screen looks one up by casting a
    /// CHARACTER value to int, so array order must follow that enum.
    /// </summary>
    public class CharacterData
    {
        public string name;
        public int purchaseValue;
        public int sellValue;
        public int currencyDropCount;
        public int preInitPoolSize;

        public string editorPrefabName;
        public float editorPrefabScale;

        public UNIT_POWER_RATING powerRating;

        public CharacterData(string charName, int purchaseCost, int sellCost, int dropCount, int preInitPoolSize, string editorPrefab, float scale, UNIT_POWER_RATING rating)
        {
            name = charName;
            purchaseValue = purchaseCost;
            sellValue = sellCost;
            currencyDropCount = dropCount;
            this.preInitPoolSize = preInitPoolSize;

            editorPrefabName = editorPrefab;
            editorPrefabScale = scale;

            powerRating = rating;
        }
    }
}
