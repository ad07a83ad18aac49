/*
 * Serializable pair of category and item identifiers naming one customization item, with a value
 * comparison and a readable text form.
 */
using System;

namespace CalsaLio.API
{
    [Serializable]
    public class CustomizationID
    {
        public string categoryID;
        public string itemID;

        public CustomizationID()
        {
            
        }
        
        public CustomizationID(string categoryID, string itemID)
        {
            this.categoryID = categoryID;
            this.itemID = itemID;
        }

        /// <summary>
        /// Compares both ids by string value, and other must not be null. Only direct calls use
        /// this comparison, since == and object.Equals still compare references.
        /// </summary>
        public bool Equals(CustomizationID other)
        {
            return categoryID == other.categoryID && itemID == other.itemID;
        }

        public override string ToString()
        {
            return $"Category: {categoryID}; Item: {itemID}";
        }
    }
}
