using UR_Algorithms;
using System;
using System.Linq;

using dalraRa.Common.GERetries.TransferJSON_IntoBARequest;
using dalraRa.Common.GE.TransferBusinessFeaturesIntoGE;
using dalraRa.Common.GE.TransferBusinessFeaturesIntoGE.TransferIntoGEFormat;
using dalraRa.Common.GE.TransferGERequestIntoJSON.Responses;
using dalraRa.Common.GE.TransferGERequestIntoJSON;

using UR_ExchangeableTypes;

using String  =  System.String;

namespace dalraRa.Common.GERetries
  {
    /// <summary>
    /// This class is needed in order to break returning from
    ///  recursive call ProcessChunkWithRetries.
    /// </summary>
    public class BreakRemainingFeaturesProcessingException : Exception
      {
        /// <summary>
        /// Carries no data; only its type matters to the code that catches it.
        /// </summary>
        public BreakRemainingFeaturesProcessingException()
          {
          }
      }
  }
