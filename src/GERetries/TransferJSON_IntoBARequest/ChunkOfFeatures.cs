using System;
using System.Collections.Generic;
using ESRI.ArcGIS.Geodatabase;

namespace dalraRa.Common.GERetries.TransferJSON_IntoBARequest
{
    /// <summary>
    /// A run of consecutive input features sent to the geoenrichment service in one request; a
    /// chunk that fails is split into halves that are tried on their own.
    /// </summary>
    public class ChunkOfFeatures
    {
        private readonly IFeature[] m_source;

        public ChunkOfFeatures(IFeature[] source, int start, int count)
        {
            m_source = source;
            Start = start;
            Count = count;
        }

        /// <summary>Index of the first feature in the input.</summary>
        public int Start { get; private set; }

        public int Count { get; private set; }

        public IEnumerable<IFeature> Features
        {
            get { return new ArraySegment<IFeature>(m_source, Start, Count); }
        }

        public IFeature this[int index]
        {
            get { return m_source[Start + index]; }
        }

        public ChunkOfFeatures LeftHalf
        {
            get { return new ChunkOfFeatures(m_source, Start, Count / 2); }
        }

        public ChunkOfFeatures RightHalf
        {
            get { return new ChunkOfFeatures(m_source, Start + Count / 2, Count - Count / 2); }
        }

        /// <summary>For example "[10..19] (10 features, OBJECTID: 11 - OBJECTID: 20)".</summary>
        public override string ToString()
        {
            if (Count == 0)
                return "[] (0 features)";
            return string.Format("[{0}..{1}] ({2} features, {3} - {4})", Start, Start + Count - 1, Count,
                new OIDInfo(this[0]).OIDInfoForDisplay, new OIDInfo(this[Count - 1]).OIDInfoForDisplay);
        }
    }
}
