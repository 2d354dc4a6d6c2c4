/*
 * Collects, from the dataset's "Identify" task, one record per layer in its LayerInfoList, holding
 * the layer name and the names of its ID, name, address and hidden-address fields. Init returns
 * whether any records exist, and LayerInfoList exposes them.
 */
using BACommonInterfacesLib;
using System;
using System.Collections.Generic;
using System.Linq;

namespace dalraRa.Common.Dataset
{
   public  class IdentifyTask
    {
       public class IdentifyLayerInfo
        {
            public String Name { get; set; }
            public String IDField { get; set; }
            public String NameField { get; set; }
            public String AddressField { get; set; }
            public String HiddenAddressField { get; set; }
        }

       /// <summary>
       /// Records are appended to the existing list, so calling Init twice lists each layer again.
       /// </summary>
       public bool Init(IDSDataset dataset)
       {
           var task = dataset.Tasks.FindTaskByID("Identify");
           if (task != null)
           {
               var list = task.ArrayProperties.GetPropertyByName("LayerInfoList");

               for (int i = 0; i < list.Count; i++)
               {
                   var lay = list.GetProperty(i);
                   // Each field name is whatever value the layer's simple property of that name
                   // holds.
                   var mapIdentification = new IdentifyLayerInfo
                   {
                       Name = lay.Name,
                       IDField = lay.SimpleProperties.GetValueByName("IDField"),
                       NameField = lay.SimpleProperties.GetValueByName("NameField"),
                       AddressField = lay.SimpleProperties.GetValueByName("AddressField"),
                       HiddenAddressField = lay.SimpleProperties.GetValueByName("HiddenAddressField")
                   };
                   _layerInfos.Add(mapIdentification);
               }
           }
           // The result reflects every record collected so far, not only those added by this call.
           return _layerInfos.Any();
       }

       private List<IdentifyLayerInfo> _layerInfos = new List<IdentifyLayerInfo>();
       public IEnumerable<IdentifyLayerInfo> LayerInfoList
       {
           get
           {
               return _layerInfos;
           }
       }
    }
}
