/*
 * Loads the store catalogue from the XML text asset at Resources path data/store and maps each
 * child of itemslist/items to a StoreItemModel in document order, copying seven attributes. A
 * missing asset, a missing attribute, a non-integer id or a child that is not an element makes the
 * call throw.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml;

public class ParserUtil
{


    public List<StoreItemModel> parserStoreItems()
    {
        TextAsset textAsset = Resources.Load("data/store", typeof(TextAsset)) as TextAsset;
        XmlDocument xmlDocument = new XmlDocument();
        // A null resolver keeps the parser from fetching external resources such as a referenced
        // DTD.
        xmlDocument.XmlResolver = null;
        xmlDocument.LoadXml(textAsset.text);
        XmlNode xmlNode = xmlDocument.SelectSingleNode("itemslist").SelectSingleNode("items");
        XmlNodeList childNodes = xmlNode.ChildNodes;
        List<StoreItemModel> result = new List<StoreItemModel>();
        StoreItemModel storeItemModel = null;
        foreach (XmlElement xmlElement in childNodes)
        {
            XmlAttributeCollection attributes = xmlElement.Attributes;
            storeItemModel = new StoreItemModel();
            storeItemModel.ID = int.Parse(attributes.GetNamedItem("id").Value);
            storeItemModel.bigIconName = attributes.GetNamedItem("bigspriteName").Value;
            storeItemModel.smallIconName = attributes.GetNamedItem("smallspriteName").Value;
            storeItemModel.price = attributes.GetNamedItem("price").Value;
            storeItemModel.title = attributes.GetNamedItem("title").Value;
            storeItemModel.description = attributes.GetNamedItem("description").Value;
            storeItemModel.buttonIconName = attributes.GetNamedItem("buttonspriteName").Value;
            result.Add(storeItemModel);
        }
        return result;
    }
}
