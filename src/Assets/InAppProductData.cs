/*
 * Holder for one store product's id, name, price text and description, with a promo flag derived
 * from the description; all values are fixed in the constructor.
 */
using System;
using UnityEngine;

/**
 * In-App Product Data contains all info abt the products registered in
 * the store.
 */
public class InAppProductData
{
    private string productID;
    private string name;
    private string price;
    private string description;
    private bool isInPromo;

    public InAppProductData(string pProductID, string pName, string pPrice, string pDescription)
    {
        productID = pProductID;
        name = pName;
        price = pPrice;
        description = pDescription;
        // A leading '#' marks a promo: "#50% off" gives true, "Sale #1" false, and the '#' stays
        // in Description. A null description throws here.
        isInPromo = description.StartsWith("#");
    }

    public string ProductID { get { return productID; } }
    public string Name { get { return name; } }
    public string Price { get { return price; } }
    public string Description { get { return description; } }
    public bool IsInPromo { get { return isInPromo; } }

    public override string ToString()
    {
        return string.Format("[InAppProductData: ProductID={0}, Name={1}, Price={2}, Description={3}, IsInPromo={4}]", ProductID, Name, Price, Description, IsInPromo);
    }
}
