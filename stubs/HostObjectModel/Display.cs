// Stand-in for the GIS host's ESRI.ArcGIS.Display namespace (colours, colour ramps, symbols and
// style galleries), which can't be had here. Colours, ramps and symbols keep what is set on them;
// ramps compute their colours; drawing is left to the host.
using System;
using System.Collections.Generic;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.ArcGIS.Display
{
    public enum esriColorRampAlgorithm
    {
        esriHSVAlgorithm,
    }

    public enum esriSimpleFillStyle
    {
        esriSFSSolid,
        esriSFSHollow,
    }

    public enum esriSimpleLineStyle
    {
        esriSLSSolid,
    }

    public enum esriSimpleMarkerStyle
    {
        esriSMSCircle,
    }

    public interface IColor
    {
    }

    public interface IRgbColor : IColor
    {
        int Red { get; set; }
        int Green { get; set; }
        int Blue { get; set; }
    }

    public class RgbColorClass : IRgbColor
    {
        public int Red { get; set; }
        public int Green { get; set; }
        public int Blue { get; set; }
        public bool UseWindowsDithering { get; set; }

        /// <summary>Makes a colour from hue (degrees), saturation and value (both 0 to 100).</summary>
        internal static RgbColorClass FromHsv(double hue, double saturation, double value)
        {
            double h = ((hue % 360) + 360) % 360 / 60, s = saturation / 100, v = value / 100;
            double c = v * s, x = c * (1 - Math.Abs(h % 2 - 1)), m = v - c;
            double r = 0, g = 0, b = 0;
            switch ((int)h)
            {
                case 0: r = c; g = x; break;
                case 1: r = x; g = c; break;
                case 2: g = c; b = x; break;
                case 3: g = x; b = c; break;
                case 4: r = x; b = c; break;
                default: r = c; b = x; break;
            }
            return new RgbColorClass { Red = Channel(r + m), Green = Channel(g + m), Blue = Channel(b + m) };
        }

        /// <summary>Gives hue (degrees), saturation and value (both 0 to 100) of an RGB colour.</summary>
        internal static void ToHsv(IRgbColor color, out double hue, out double saturation, out double value)
        {
            double r = color.Red / 255.0, g = color.Green / 255.0, b = color.Blue / 255.0;
            double max = Math.Max(r, Math.Max(g, b)), min = Math.Min(r, Math.Min(g, b)), d = max - min;
            hue = d == 0 ? 0 : max == r ? 60 * (((g - b) / d + 6) % 6) : max == g ? 60 * ((b - r) / d + 2) : 60 * ((r - g) / d + 4);
            saturation = max == 0 ? 0 : 100 * d / max;
            value = 100 * max;
        }

        private static int Channel(double fraction)
        {
            return (int)Math.Round(Math.Max(0, Math.Min(1, fraction)) * 255);
        }
    }

    public interface IColorRamp
    {
        int Size { get; set; }
        void CreateRamp(out bool ok);
        IEnumColors Colors { get; }
        IColor get_Color(int index);
    }

    public interface IAlgorithmicColorRamp : IColorRamp
    {
        esriColorRampAlgorithm Algorithm { get; set; }
        IColor FromColor { get; set; }
        IColor ToColor { get; set; }
    }

    public interface IRandomColorRamp : IColorRamp
    {
        int StartHue { get; set; }
        int EndHue { get; set; }
        int MinSaturation { get; set; }
        int MaxSaturation { get; set; }
        int MinValue { get; set; }
        int MaxValue { get; set; }
        bool UseSeed { get; set; }
    }

    /// <summary>A ramp holds the colours its last CreateRamp made; Colors walks them in order.</summary>
    public abstract class ColorRampBase : IColorRamp
    {
        private List<IColor> m_colors = new List<IColor>();

        internal ColorRampBase()
        {
        }

        public int Size { get; set; }

        public void CreateRamp(out bool ok)
        {
            ok = Size > 0 && CanCreate();
            m_colors = ok ? MakeColors() : new List<IColor>();
        }

        public IEnumColors Colors
        {
            get { return new EnumColors(m_colors); }
        }

        public IColor get_Color(int index)
        {
            return m_colors[index];
        }

        protected virtual bool CanCreate()
        {
            return true;
        }

        protected abstract List<IColor> MakeColors();

        private class EnumColors : IEnumColors
        {
            private readonly List<IColor> m_items;
            private int m_next;

            public EnumColors(List<IColor> items)
            {
                m_items = items;
            }

            /// <summary>The next colour, or null past the last one.</summary>
            public IColor Next()
            {
                return m_next < m_items.Count ? m_items[m_next++] : null;
            }

            public void Reset()
            {
                m_next = 0;
            }
        }
    }

    /// <summary>Steps evenly from FromColor to ToColor through hue, saturation and value.</summary>
    public class AlgorithmicColorRampClass : ColorRampBase, IAlgorithmicColorRamp
    {
        public esriColorRampAlgorithm Algorithm { get; set; }
        public IColor FromColor { get; set; }
        public IColor ToColor { get; set; }

        protected override bool CanCreate()
        {
            return FromColor is IRgbColor && ToColor is IRgbColor;
        }

        protected override List<IColor> MakeColors()
        {
            double h1, s1, v1, h2, s2, v2;
            RgbColorClass.ToHsv((IRgbColor)FromColor, out h1, out s1, out v1);
            RgbColorClass.ToHsv((IRgbColor)ToColor, out h2, out s2, out v2);
            var colors = new List<IColor>();
            for (int i = 0; i < Size; i++)
            {
                double t = Size == 1 ? 0 : (double)i / (Size - 1);
                colors.Add(RgbColorClass.FromHsv(h1 + (h2 - h1) * t, s1 + (s2 - s1) * t, v1 + (v2 - v1) * t));
            }
            return colors;
        }
    }

    /// <summary>
    /// Picks each colour at random within the hue, saturation and value ranges. With UseSeed the
    /// same settings and size give the same colours every time.
    /// </summary>
    public class RandomColorRampClass : ColorRampBase, IRandomColorRamp
    {
        /// <summary>
        /// This stub always seeds with this fixed value when UseSeed is on, whereas the host's
        /// random colour ramp also has a Seed property that sets which seed is used.
        /// </summary>
        private const int Seed = 1;

        public int StartHue { get; set; }
        public int EndHue { get; set; }
        public int MinSaturation { get; set; }
        public int MaxSaturation { get; set; }
        public int MinValue { get; set; }
        public int MaxValue { get; set; }
        public bool UseSeed { get; set; }

        protected override List<IColor> MakeColors()
        {
            var random = UseSeed ? new Random(Seed) : new Random();
            var colors = new List<IColor>();
            for (int i = 0; i < Size; i++)
            {
                colors.Add(RgbColorClass.FromHsv(Between(random, StartHue, EndHue),
                    Between(random, MinSaturation, MaxSaturation), Between(random, MinValue, MaxValue)));
            }
            return colors;
        }

        private static double Between(Random random, int low, int high)
        {
            return low + random.NextDouble() * (high - low);
        }
    }

    public interface ILineSymbol
    {
        IColor Color { get; set; }
        double Width { get; set; }
    }

    public interface ISimpleLineSymbol : ILineSymbol
    {
        esriSimpleLineStyle Style { get; set; }
    }

    public class SimpleLineSymbolClass : ISimpleLineSymbol, ISymbol
    {
        public IColor Color { get; set; }
        public double Width { get; set; } = 1;
        public esriSimpleLineStyle Style { get; set; }
    }

    public interface IFillSymbol
    {
        IColor Color { get; set; }
        ILineSymbol Outline { get; set; }
    }

    public interface ISimpleFillSymbol : IFillSymbol
    {
        esriSimpleFillStyle Style { get; set; }
    }

    public interface SimpleFillSymbol : ISimpleFillSymbol
    {
    }

    /// <summary>A new fill symbol comes with a solid one-point outline of its own.</summary>
    public class SimpleFillSymbolClass : SimpleFillSymbol, ISymbol
    {
        public IColor Color { get; set; }
        public ILineSymbol Outline { get; set; } = new SimpleLineSymbolClass();
        public esriSimpleFillStyle Style { get; set; }
    }

    public interface IMarkerSymbol
    {
        IColor Color { get; set; }
        double Size { get; set; }
    }

    public interface ISimpleMarkerSymbol : IMarkerSymbol
    {
        esriSimpleMarkerStyle Style { get; set; }
        bool Outline { get; set; }
    }

    public class SimpleMarkerSymbolClass : ISimpleMarkerSymbol, ISymbol
    {
        public IColor Color { get; set; }
        public double Size { get; set; }
        public esriSimpleMarkerStyle Style { get; set; }
        public bool Outline { get; set; }
    }

    public interface ICharacterMarkerSymbol : IMarkerSymbol
    {
        int CharacterIndex { get; set; }
    }

    public class CharacterMarkerSymbolClass : ICharacterMarkerSymbol, ISymbol
    {
        public IColor Color { get; set; }
        public double Size { get; set; }
        public int CharacterIndex { get; set; }
    }

    public interface IMultiLayerMarkerSymbol : IMarkerSymbol
    {
        void AddLayer(IMarkerSymbol markerLayer);
        IMarkerSymbol get_Layer(int index);
    }

    /// <summary>
    /// Holds its marker layers in the order added; colour and size are those of the first layer,
    /// and setting them sets every layer.
    /// </summary>
    public class MultiLayerMarkerSymbolClass : IMultiLayerMarkerSymbol, ISymbol
    {
        private readonly List<IMarkerSymbol> m_layers = new List<IMarkerSymbol>();

        public IColor Color
        {
            get { return m_layers.Count > 0 ? m_layers[0].Color : null; }
            set { m_layers.ForEach(layer => layer.Color = value); }
        }

        public double Size
        {
            get { return m_layers.Count > 0 ? m_layers[0].Size : 0; }
            set { m_layers.ForEach(layer => layer.Size = value); }
        }

        public void AddLayer(IMarkerSymbol markerLayer)
        {
            m_layers.Add(markerLayer);
        }

        public IMarkerSymbol get_Layer(int index)
        {
            return m_layers[index];
        }
    }

    /// <summary>A style gallery belongs to the host application; the files only reach one through it.</summary>
    public interface IStyleGallery
    {
        IEnumStyleGalleryItem get_Items(string className, string styleSet, string category);
    }

    public interface IStyleGalleryItem
    {
        string Name { get; }
        object Item { get; }
    }

    public interface IStyleGalleryStorage
    {
        int FileCount { get; }
        string get_File(int index);
        void AddFile(string path);
        void RemoveFile(string path);
    }

    /// <summary>A pixel rectangle.</summary>
    public struct tagRECT
    {
        public int left;
        public int top;
        public int right;
        public int bottom;
    }
}
