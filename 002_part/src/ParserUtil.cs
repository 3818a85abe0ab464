using System.Collections.Generic;
using UnityEngine;
using System.Xml;

public class ParserUtil
{


    public List<StoreItemModel> parserStoreItems()
    {
        TextAsset textAsset = Resources.Load("data/store", typeof(TextAsset)) as TextAsset;
        XmlDocument xmlDocument = new XmlDocument();
        xmlDocument.XmlResolver = null;
        xmlDocument.LoadXml(textAsset.text);
        // Expects the root itemslist and its child items. Every child must be an element with all
        // seven attributes, or parsing throws.
        XmlNode xmlNode = xmlDocument.SelectSingleNode("itemslist").SelectSingleNode("items");
        XmlNodeList childNodes = xmlNode.ChildNodes;
        List<StoreItemModel> result = new List<StoreItemModel>();
        StoreItemModel storeItemModel = null;
        foreach (XmlElement xmlElement in childNodes)
        {
            XmlAttributeCollection attributes = xmlElement.Attributes;
            storeItemModel = new StoreItemModel();
            // The id must be an integer string, or int.Parse throws.
            int iD = int.Parse(attributes.GetNamedItem("id").Value);
            storeItemModel.ID = iD;
            string value = attributes.GetNamedItem("bigspriteName").Value;
            storeItemModel.bigIconName = value;
            string value2 = attributes.GetNamedItem("smallspriteName").Value;
            storeItemModel.smallIconName = value2;
            string value3 = attributes.GetNamedItem("price").Value;
            storeItemModel.price = value3;
            string value4 = attributes.GetNamedItem("title").Value;
            storeItemModel.title = value4;
            string value5 = attributes.GetNamedItem("description").Value;
            storeItemModel.description = value5;
            string value6 = attributes.GetNamedItem("buttonspriteName").Value;
            storeItemModel.buttonIconName = value6;
            result.Add(storeItemModel);
        }
        return result;
    }
}
