/*
 * Builds ArcGIS feature renderers, symbols and color ramps for map layers, first asking the BA
 * style gallery for a named item and falling back to hard-coded simple symbols, algorithmic HSV
 * ramps or random ramps when a lookup gives null. GetBAStyleGallery supplies a gallery, and the
 * three *Ex lookups search it by item name, class and category, releasing the COM items they pass
 * over and then the gallery. The Create* methods read the layer's feature class, collect distinct
 * field values or natural-breaks class breaks, give each class a ramp color, and most of them
 * assign the result to the layer's Renderer along with one of the static property page UIDs.
 * Several methods catch every exception and either clear the layer's renderer or return null
 * rather than throwing. Every call to GetBAStyleGallery asks COM for a new gallery object, so a
 * lookup inside a loop opens a gallery on each pass.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using System.IO;

namespace dalraRa.Common
{
	/// <summary>
	/// Holds only static members; being abstract it is never instantiated itself, while derived
	/// classes can reach the protected *Ex lookups that take an explicit document and category.
	/// </summary>
	public abstract class RendererUtilities
	{
		/// <summary>
		/// Source name passed to every Logger.Trace call in this class, so the verbose trace lines
		/// from all its methods can be grouped together.
		/// </summary>
		private const string TraceSource = "dalraRa.Common.RendererUtilities";

		/// <summary>
		/// The unique value renderer.
		/// </summary>
		public static UID s_uniqueValuePropertyPageClassUID;

        /// <summary>
        /// The single symbol renderer.
        /// </summary>
		public static UID s_singleSymbolPropertyPageClassUID;

        /// <summary>
        /// The graduated color renderer.
        /// </summary>
		public static UID s_graduatedColorPropertyPageClassUID;

        /// <summary>
        /// The dot density renderer.
        /// </summary>
		public static UID s_multiDotDensityPropertyPageClassUID;

        /// <summary>
        /// The graduated symbol renderer.
        /// </summary>
		public static UID s_graduatedSymbolPropertyPageClassUID;

		/// <summary>
		/// Initializes static members of the <see cref="RendererUtilities"/> class.
		/// </summary>
		static RendererUtilities()
		{
			// Each UID is built once, when the type is first used, from a fixed GUID string;
			// CreateUID returns null if setting the value throws, so any of these fields can be
			// null and is then passed on to SetRendererPropertyPageClassID as it is.
			s_uniqueValuePropertyPageClassUID = CreateUID("{683C994E-A17B-11D1-8816-080009EC732A}");
			s_singleSymbolPropertyPageClassUID = CreateUID("{4EAB5691-8F9C-11D2-AB21-00C04FA334B3}");
			s_graduatedColorPropertyPageClassUID = CreateUID("{683C994F-A17B-11D1-8816-080009EC732A}");
			s_multiDotDensityPropertyPageClassUID = CreateUID("{B196B28D-BAB4-101A-B69C-00AA00341D07}");
			s_graduatedSymbolPropertyPageClassUID = CreateUID("{B196B28D-BAB4-101A-B69C-00AA00341D07}");
		}

		#region BA Style Gallery Methods

        /// <summary>
        /// Returns a style gallery for symbol lookups. It first creates the desktop gallery by
        /// ProgID and adds the BA style file from the install folder; if that leaves no gallery, it
        /// falls back to a ServerStyleGallery pruned down to the BA server style. The caller
        /// receives a fresh COM object and the lookup methods release it once they are done.
        /// </summary>
        public static ESRI.ArcGIS.Display.IStyleGallery GetBAStyleGallery(object docObj)
		{
			Logger.Trace("Entering GetBAStyleGallery", TraceSource, TraceLevel.Verbose);
            IStyleGallery styles = null;
            if (docObj == null)
            {
                docObj = Utilities.GetMxDocumentObject();
            }
            try
            {
                // GetTypeFromProgID gives null when the ProgID is not registered, so
                // CreateInstance throws, the empty catch swallows it, and styles stays null so the
                // server fallback below runs.
                Type styleGalleryType = Type.GetTypeFromProgID("esriFramework.StyleGallery");
                object styleGalleryObj = Activator.CreateInstance(styleGalleryType);
                styles = styleGalleryObj as IStyleGallery;
                IStyleGalleryStorage styleStorage = styles as IStyleGalleryStorage;
                // If AddFile throws after the cast has already succeeded, styles is non-null, so
                // the desktop gallery is returned without the file and the server branch is
                // skipped.
                styleStorage.AddFile(Path.GetFullPath(GlobalProperties.InstallDir + "\\Styles\\Business Analyst.style"));
            }
            catch
            {
            }
            // Reached only when no desktop gallery could be made, for example when the code runs
            // outside the desktop application.
            if (styles == null)
            {
                Logger.Trace("Creating ServerStyleGallery", TraceSource, TraceLevel.Verbose);
                object o = new ServerStyleGalleryClass();

                IStyleGalleryStorage galStorage = o as IStyleGalleryStorage;

                // The server gallery may already hold other style files; every file except the BA
                // server style is gathered here so that later lookups only see BA items.
                List<string> files = new List<string>();
                bool has_our_style = false;
                for (int i = 0; i < galStorage.FileCount; i++)
                {
                    string file = galStorage.get_File(i);
                    // Only the file name is compared, with both sides lower-cased, so a
                    // differently cased or differently located copy of the BA server style still
                    // counts as present.
                    if (Path.GetFileName(file).ToLower() != "Business Analyst.serverstyle".ToLower())
                    {
                        files.Add(file);
                    }
                    else
                    {
                        Logger.Trace("BA Style is already added", TraceSource, TraceLevel.Verbose);
                        has_our_style = true;
                    }
                }
                // Removal happens in a second pass because removing inside the index loop would
                // shift the indices and shrink FileCount while the loop is still reading them.
                foreach (string file in files)
                {
                    Logger.Trace("Removing " + file, TraceSource, TraceLevel.Verbose);
                    galStorage.RemoveFile(file);
                }

                // The style is added only when the scan did not find it, so repeated calls never
                // register it twice.
                if (!has_our_style)
                {
                    galStorage.AddFile("Business Analyst.serverstyle");
                }
                styles = o as IStyleGallery;
            }
			Logger.Trace("Returned BASTyleGallery", TraceSource, TraceLevel.Verbose);
			return styles;
		}

        /// <summary>
        /// Gets the color object that represents the requested Business Analyst color.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="type">The type.</param>
        /// <returns>The color object that represents the requested color.</returns>
        public static IRgbColor GetBAColor(string name, string type)
        {
            // Passes a null document, which makes GetBAStyleGallery fetch the current document
            // itself, and restricts the search to the BA category.
            return GetBAColorEx(null, name, type, "Business Analyst");
        }

        /// <summary>
		/// Gets the BA color for the specified category.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <param name="type">The type.</param>
		/// <param name="category">The category.</param>
		/// <returns>The color object that represents the requested color.</returns>
        protected static ESRI.ArcGIS.Display.IRgbColor GetBAColorEx(object doc, string name, string type, string category)
		{
			// Looks up a color item by exact, case-sensitive name in the BA style file under the
			// given class and category. If nothing is found it falls back to the color of the
			// document's default fill symbol, and any exception gives null.
			Logger.Trace("Entering GetBAColorEx", TraceSource, TraceLevel.Verbose);
            
            try
            {
                IStyleGallery styles = GetBAStyleGallery(doc);
                IRgbColor rgbColor = null;

                if (styles != null)
                {
                    Logger.Trace("Before get_Items", TraceSource, TraceLevel.Verbose);
                    // Unlike GetBASymbolEx and GetBAColorRampEx, this call names the style file
                    // explicitly, so only items from that one file are enumerated.
                    IEnumStyleGalleryItem styleItemEnum = styles.get_Items(type, @"Business Analyst.style", category);
                    Logger.Trace("After get_Items", TraceSource, TraceLevel.Verbose);
                    if (styleItemEnum != null)
                    {
                        Logger.Trace("Before styleItemEnum.Next", TraceSource, TraceLevel.Verbose);
                        IStyleGalleryItem styleItem;
                        // Every item that does not match is released at once; the matching item is
                        // not released because its Item is what the method returns.
                        while ((styleItem = styleItemEnum.Next()) != null)
                        {
                            Logger.Trace("Processing styleItem: " + styleItem.Name, TraceSource, TraceLevel.Verbose);
                            if (styleItem.Name == name)
                            {
                                rgbColor = styleItem.Item as IRgbColor;
                                break;
                            }
                            if (Marshal.IsComObject(styleItem)) Marshal.ReleaseComObject(styleItem);
                        }
                        if (Marshal.IsComObject(styleItemEnum)) Marshal.ReleaseComObject(styleItemEnum);
                    }

                    Logger.Trace("Releasing StyleGallery", TraceSource, TraceLevel.Verbose);
                    // The gallery is released before returning, so callers never hold a reference
                    // to it and each lookup starts from a new one.
                    if (Marshal.IsComObject(styles)) Marshal.ReleaseComObject(styles);
                }

                // Fallback when the name was not found: uses the color of the document's default
                // fill symbol if desktop utilities are present. If that default is not an
                // IFillSymbol, the cast gives null, .Color throws, and the catch below makes the
                // method return null.
                if (rgbColor == null && Utilities.DesktopUtilities != null)
                {
                    rgbColor = ((object)Utilities.DesktopUtilities.GetDocumentDefaultFillSymbol(doc) as IFillSymbol).Color as IRgbColor;
                }

                Logger.Trace("Exiting GetBAColorEx", TraceSource, TraceLevel.Verbose);
                return rgbColor;
            }
            catch
            {
            }
            // Reached only when an exception was swallowed; a lookup that simply finds nothing
            // returns from inside the try instead.
            Logger.Trace("Exiting GetBAColorEx (null)", TraceSource, TraceLevel.Verbose);
            return null;
		}        

        /// <summary>Gets the symbol object that represents the requested Business Analyst symbol.</summary>
        /// <param name="name">The name.</param>
        /// <param name="type">The type.</param>
        /// <returns>The symbol object that represents the requested symbol.</returns>
        public static ISymbol GetBASymbol(string name, string type)
        {
            // Same pattern as GetBAColor: null document, BA category, with the item class such as
            // "Fill Symbols" chosen by the caller.
            return GetBASymbolEx(null, name, type, "Business Analyst");
        }

        /// <summary>
        /// Gets the BA symbol.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="type">The type.</param>
        /// <param name="category">The category.</param>
        /// <returns>The symbol object that represents the requested symbol.</returns>
        protected static ISymbol GetBASymbolEx(object doc, string name, string type, string category)
        {
            // Finds a symbol by exact name in the gallery; if it is missing, returns the
            // document's default marker, fill or line symbol according to type. Exceptions are not
            // caught here, so they reach the caller, and most callers wrap the call in their own
            // try.
            Logger.Trace("Entering GetBASymbolEx", TraceSource, TraceLevel.Verbose);
            IStyleGallery styles = GetBAStyleGallery(doc);

            if (styles != null)
            {
                // An empty style-set argument is passed here, so the match depends only on item
                // class, category and name, not on which style file holds the item.
                IEnumStyleGalleryItem styleItemEnum = styles.get_Items(type,
                                                                       "",
                                                                       category);
                ISymbol reqSymbol = null;
                if (styleItemEnum != null)
                {
                    Logger.Trace("Before styleItemEnum.Reset", TraceSource, TraceLevel.Verbose);
                    styleItemEnum.Reset();
                    Logger.Trace("Before styleItemEnum.Next", TraceSource, TraceLevel.Verbose);
                    IStyleGalleryItem styleItem;
                    while ((styleItem = styleItemEnum.Next()) != null)
                    {
                        Logger.Trace("Processing " + styleItem.Name, TraceSource, TraceLevel.Verbose);
                        if (styleItem.Name == name)
                        {
                            reqSymbol = styleItem.Item as ISymbol;
                            break;
                        }
                        // Non-matching items are released as they are passed over; the loop stops
                        // at the first item whose name matches exactly.
                        Marshal.ReleaseComObject(styleItem);
                    }
                    if (Marshal.IsComObject(styleItemEnum)) Marshal.ReleaseComObject(styleItemEnum);
                }
                
                Logger.Trace("Releasing StyleGallery", TraceSource, TraceLevel.Verbose);
                if (Marshal.IsComObject(styles)) Marshal.ReleaseComObject(styles);
                // Returns only on a hit; on a miss the method goes on to the document defaults
                // even though a gallery was available.
                if (reqSymbol != null)
                {
                    Logger.Trace("Exiting GetBASymbolEx", TraceSource, TraceLevel.Verbose);
                    return reqSymbol;
                }
            }

            // The switch matches the exact class strings used by callers. For example, "Fill
            // Symbols" returns the document default fill symbol, while any other class string, or
            // missing desktop utilities, ends in null.
            if (Utilities.DesktopUtilities != null)
            {
                switch (type)
                {
                    case "Marker Symbols":
                        return Utilities.DesktopUtilities.GetDocumentDefaultMarkerSymbol(doc);
                    case "Fill Symbols":
                        return Utilities.DesktopUtilities.GetDocumentDefaultFillSymbol(doc);
                    case "Line Symbols":
                        return Utilities.DesktopUtilities.GetDocumentDefaultLineSymbol(doc);
                }
            }

            return null;
        }

		/// <summary>
		/// Gets the BA color ramp.
		/// </summary>
		/// <param name="name">The name.</param>
        public static IColorRamp GetBAColorRamp(string name)
		{
			// Null document and BA category, as in the other public wrappers; there is no default
			// ramp, so callers must handle null themselves.
			return GetBAColorRampEx(null, name, "Business Analyst");
		}

		/// <summary>
		/// Gets the BA color ramp.
		/// </summary>
		/// <param name="mxDoc">The MAP document.</param>
		/// <param name="name">The name.</param>
		/// <param name="category">The category.</param>
        protected static IColorRamp GetBAColorRampEx(object mxDoc, string name, string category)
		{
			// Searches the "Color Ramps" class in the given category for an exact name match and
			// returns its Item as an IColorRamp, or null when the gallery is missing or the name
			// is not found.
			Logger.Trace("Entering GetBAColorRampEx", TraceSource, TraceLevel.Verbose);
            IStyleGallery styles = GetBAStyleGallery(mxDoc);

			IColorRamp colorRamp = null;

			if (styles != null)
			{
				IEnumStyleGalleryItem styleItemEnum = styles.get_Items("Color Ramps",
					"",
					category);
				styleItemEnum.Reset();
				if (styleItemEnum != null)
				{
					Logger.Trace("Before styleItemEnum.Next", TraceSource, TraceLevel.Verbose);
					IStyleGalleryItem styleItem;
					while ((styleItem = styleItemEnum.Next()) != null)
					{
						Logger.Trace("Processing " + styleItem.Name, TraceSource, TraceLevel.Verbose);
						if (styleItem.Name == name)
						{
							// The ramp returned is the gallery item's own object; callers then set
							// its Size and call CreateRamp on it.
							colorRamp = styleItem.Item as IColorRamp;
							break;
						}
						System.Runtime.InteropServices.Marshal.ReleaseComObject(styleItem);
					}
					if (System.Runtime.InteropServices.Marshal.IsComObject(styleItemEnum)) System.Runtime.InteropServices.Marshal.ReleaseComObject(styleItemEnum);
				}

				Logger.Trace("Before releasing StyleGallery", TraceSource, TraceLevel.Verbose);
				// The gallery is released even on a hit; the ramp reference taken from the item
				// stays with the caller.
				if (System.Runtime.InteropServices.Marshal.IsComObject(styles)) System.Runtime.InteropServices.Marshal.ReleaseComObject(styles);
			}

			return colorRamp;
		}

		#endregion

        /// <summary>
        /// Builds an RGB color from three channel values as given, with Windows dithering turned
        /// on; the values are passed straight to the COM object without any range check here.
        /// </summary>
        public static IRgbColor GetRGBColor(int pRed, int pGreen, int pBlue)
        {
            IRgbColor color = new RgbColorClass
            {
                Red = pRed,
                Green = pGreen,
                Blue = pBlue,
                UseWindowsDithering = true
            };
            return color;
        }

        // Creates unique values Symboles drivem by field and make unique color for each polyline-feature 
        public static ESRI.ArcGIS.Carto.IFeatureRenderer CreateSymbolDesireLines(IFeatureLayer featureLayer, string fieldName)
        {
            try
            {
                // Any exception from here on, including the explicit one for a missing field,
                // lands in the catch, which clears the layer's renderer and returns null.
                IFeatureClass pFC = featureLayer.FeatureClass;
                int index = pFC.Fields.FindField(fieldName);
                if (index == -1)
                {
                    throw new Exception("Field was not found");
                }
                IQueryFilter queryFilter = new QueryFilterClass();
                // A recycling cursor is used, so the same feature object may be reused on each
                // NextFeature; the loop reads only the field value before moving on, which fits
                // that mode.
                IFeatureCursor featureCursor = pFC.Search(queryFilter, true);
                IColorRamp colorRamp = GetBAColorRamp("DesireLinesRamp");

                // Fallback ramp when the gallery has no "DesireLinesRamp": a random ramp with
                // saturation 5 to 90, value 10 to 99 and hue 10 to 300.
                if (colorRamp == null)
                {
                    IRandomColorRamp randomColorRamp = new RandomColorRampClass();
                    randomColorRamp.MinSaturation = 5;
                    randomColorRamp.MaxSaturation = 90;
                    randomColorRamp.MinValue = 10;
                    randomColorRamp.MaxValue = 99;
                    randomColorRamp.StartHue = 10;
                    randomColorRamp.StartHue = 10;
                    randomColorRamp.EndHue = 300;
                    randomColorRamp.UseSeed = true;

                    colorRamp = randomColorRamp;
                }

                IUniqueValueRenderer uniqueRenderer = new UniqueValueRendererClass();
                // Looked up once here only to act as the renderer's default symbol; each distinct
                // value gets its own lookup inside the loop.
                ILineSymbol driveLinesSymbol = GetBASymbol("DesireLinesSymbol", "Line Symbols") as ILineSymbol;

                if (driveLinesSymbol == null)
                {
                    ISimpleLineSymbol simpleLineSymbol = new SimpleLineSymbolClass();
                    simpleLineSymbol.Style = esriSimpleLineStyle.esriSLSSolid;
                    simpleLineSymbol.Width = 1;
                    driveLinesSymbol = simpleLineSymbol;
                }

                // One field and no default symbol, so only features whose value was added below
                // get drawn; an empty default label keeps the legend free of an unmatched entry.
                uniqueRenderer.FieldCount = 1;
                uniqueRenderer.set_Field(0, fieldName);
                uniqueRenderer.DefaultSymbol = driveLinesSymbol as ISymbol;
                uniqueRenderer.UseDefaultSymbol = false;
                uniqueRenderer.DefaultLabel = "";

                // With no features the method returns null before any renderer is assigned, so the
                // layer keeps the renderer it already had.
                int count = pFC.FeatureCount(queryFilter);
                if (count == 0)
                {
                    return null;
                }
                int j = 0;
                ISimpleLineSymbol lineSymbol = null;

                // Reads exactly count features from the cursor; if the cursor yields fewer,
                // NextFeature returns null, the next line throws, and the catch clears the
                // renderer.
                while (j != count)
                {
                    IFeature feature = featureCursor.NextFeature();
                    // A DBNull field value turns into "" through ToString, and the coloring loop
                    // below skips that value.
                    string val = feature.get_Value(index).ToString();

                    bool changeValue = false;

                    if (uniqueRenderer.ValueCount != 0)
                    {
                        // Every value already added is compared, so each distinct value is
                        // added once whatever the order.
                        changeValue = RendererContainsValue(uniqueRenderer, val);
                    }

                    if (!changeValue)
                    {
                        // Each new value gets a separate symbol from a new lookup, and the
                        // fallback creates a new SimpleLineSymbol each time, so recoloring one
                        // value below does not recolor the others.
                        driveLinesSymbol = GetBASymbol("DesireLinesSymbol", "Line Symbols") as ILineSymbol;

                        if (driveLinesSymbol == null)
                        {
                            lineSymbol = new SimpleLineSymbolClass();
                            lineSymbol.Style = esriSimpleLineStyle.esriSLSSolid;
                            driveLinesSymbol = lineSymbol;
                        }

                        // The label is set to the value itself, so for example the value "17"
                        // appears as "17" in the legend.
                        uniqueRenderer.AddValue(val, "", driveLinesSymbol as ISymbol);
                        uniqueRenderer.set_Label(val, val);
                        uniqueRenderer.set_Symbol(val, driveLinesSymbol as ISymbol);
                    }

                    j++;
                }

                // The ramp gets one color per distinct value, including an empty value if there is
                // one. For example, 4 distinct values give a 4-color ramp, taken in the order the
                // values were added.
                colorRamp.Size = uniqueRenderer.ValueCount;
                bool makeRamp = true;
                colorRamp.CreateRamp(out makeRamp);

                IEnumColors colorsEnum = colorRamp.Colors;
                colorsEnum.Reset();

                for (int k = 0; k < uniqueRenderer.ValueCount; k++)
                {
                    string val = uniqueRenderer.get_Value(k);

                    // An empty value takes no color from the ramp, so it keeps the symbol it was
                    // added with, and the last ramp color stays unused.
                    if (val != "")
                    {
                        ILineSymbol s = uniqueRenderer.get_Symbol(val) as ILineSymbol;

                        s.Color = colorsEnum.Next();
                        // The width is forced to 1 even when the symbol came from the gallery, so
                        // gallery line widths are overridden here.
                        s.Width = 1;

                        uniqueRenderer.set_Symbol(val, s as ISymbol);
                    }
                }

                uniqueRenderer.ColorScheme = "Custom";
                // Marks field 0 as a string field, which matches the string values added above.
                uniqueRenderer.set_FieldType(0, true);

                // If the layer is not an IGeoFeatureLayer, gfl is null and the assignment throws
                // into the catch below.
                IGeoFeatureLayer gfl = featureLayer as IGeoFeatureLayer;
                gfl.Renderer = uniqueRenderer as IFeatureRenderer;

                SetRendererPropertyPageClassID(gfl, s_uniqueValuePropertyPageClassUID);

                return uniqueRenderer as IFeatureRenderer;
            }
            catch
            {
                // The failure path clears the renderer only when the layer can be cast; the null
                // return tells callers that no renderer was built.
                IGeoFeatureLayer lyr = featureLayer as IGeoFeatureLayer;

                if (lyr != null)
                {
                    lyr.Renderer = null;
                }

                return null;
            }
        }

        //For use in other methods
        private static void SetRendererPropertyPageClassID(IGeoFeatureLayer geoFL, UID uid)
        {
            try
            {
                geoFL.RendererPropertyPageClassID = uid;
            }
            catch
            {                
            }
        }

        // Creates unique values Symboles drivem by field and make unique color for each polygon-feature
        // Param group creates driving radius layer
        public static void CreateSymbolDrivenRing(IGeoFeatureLayer pGFLayer, bool bTranparent)
        {
            try
            {
                // Reuses the layer's current renderer, which must be an ISimpleRenderer; otherwise
                // simpleRenderer is null, the next line throws, and the catch sets the layer's
                // renderer to null.
                ISimpleRenderer simpleRenderer = pGFLayer.Renderer as ISimpleRenderer;
                simpleRenderer.Label = "";
                IFillSymbol fillSymbol = null;
                // bTranparent set means a solid fill later shown at 50% layer transparency;
                // cleared means a hollow fill, so only the outline is drawn.
                if (bTranparent)
                {
                    fillSymbol = GetBASymbol("DataDrivenRingSymbolSolid", "Fill Symbols") as IFillSymbol;
                }
                else
                {
                    fillSymbol = GetBASymbol("DataDrivenRingSymbolHollow", "Fill Symbols") as IFillSymbol;
                }

                // Fallback symbols: transparent gives a solid grey (128,128,128) fill with a
                // 1-wide black outline; otherwise a hollow fill with a 2-wide black outline.
                if (fillSymbol == null)
                {
                    ISimpleFillSymbol simpleFillSymbol = new SimpleFillSymbolClass();
                    if (bTranparent)
                    {
                        simpleFillSymbol.Style = esriSimpleFillStyle.esriSFSSolid;
                    }
                    else
                    {
                        simpleFillSymbol.Style = esriSimpleFillStyle.esriSFSHollow;
                    }
                    ISimpleLineSymbol simpleLineSymbol = simpleFillSymbol.Outline as ISimpleLineSymbol;
                    if (bTranparent)
                    {
                        simpleLineSymbol.Width = 1;
                    }
                    else
                    {
                        simpleLineSymbol.Width = 2;
                    }
                    simpleLineSymbol.Color = GetRGBColor(0, 0, 0);
                    // The outline is assigned back because the width and color changes were made
                    // on the object read from Outline, and assigning it again applies them to the
                    // fill symbol.
                    simpleFillSymbol.Outline = simpleLineSymbol;
                    if (bTranparent)
                    {
                        simpleFillSymbol.Color = GetRGBColor(128, 128, 128);
                    }
                    fillSymbol = simpleFillSymbol;
                }
                simpleRenderer.Symbol = fillSymbol as ISymbol;

                pGFLayer.Renderer = simpleRenderer as IFeatureRenderer;

                // The unique value property page UID is set here although the renderer is a simple
                // renderer.
                SetRendererPropertyPageClassID(pGFLayer, s_uniqueValuePropertyPageClassUID);

                if (bTranparent)
                {
                    ILayerEffects pLayerEffects = pGFLayer as ILayerEffects;
                    // A layer transparency of 50 applies only in the solid case; the hollow case
                    // keeps the layer's current transparency.
                    pLayerEffects.Transparency = 50;
                }
            }
            catch
            {
                // Any failure leaves the layer with no renderer rather than a partly configured
                // one.
                pGFLayer.Renderer = null;
            }
        }

        //Creates customized COLOR and LABEL for each ring (polygon-feature)
        public static void CreateSymbolsRings(IGeoFeatureLayer pGFLayer, string sField, string sDistanceUnit, bool bTransparency)
        {
            try
            {
                // The first three distinct values found (in the reversed list order set up below)
                // get fixed ring colors; these hold them for comparison in the coloring loop.
                object obj1stField = null;
                object obj2ndField = null;
                object obj3rdField = null;
                IFeatureLayer pFeatLayer = pGFLayer as IFeatureLayer;
                IFeatureClass pFC = pFeatLayer.FeatureClass;

                int index = pFC.Fields.FindField(sField);
                IQueryFilter queryFilter = new QueryFilterClass();
                IFeatureCursor featureCursor = pFC.Search(queryFilter, true);

                // Fallback random ramp: saturation 5 to 90, value 30 to 100, hue 30 to 240. Its
                // colors are used only for values after the first three.
                IColorRamp colorRamp = GetBAColorRamp("RingsRamp");

                if (colorRamp == null)
                {
                    IRandomColorRamp randomColorRamp = new RandomColorRampClass();
                    randomColorRamp.MinSaturation = 5;
                    randomColorRamp.MaxSaturation = 90;
                    randomColorRamp.MinValue = 30;
                    randomColorRamp.MaxValue = 100;
                    randomColorRamp.StartHue = 30;
                    randomColorRamp.EndHue = 240;
                    randomColorRamp.UseSeed = true;

                    colorRamp = randomColorRamp;
                }

                IUniqueValueRenderer uniqueRenderer = new UniqueValueRendererClass();
                IFillSymbol ringsSymbol = null;
                if (bTransparency)
                {
                    ringsSymbol = GetBASymbol("DefaultRingSymbolSolid", "Fill Symbols") as IFillSymbol;
                }
                else
                {
                    ringsSymbol = GetBASymbol("DefaultRingSymbolHollow", "Fill Symbols") as IFillSymbol;
                }

                // The fallback default symbol is hollow with a width-2 outline, whatever
                // bTransparency is.
                if (ringsSymbol == null)
                {
                    ISimpleFillSymbol simpleFillSymbol = new SimpleFillSymbolClass();
                    simpleFillSymbol.Style = esriSimpleFillStyle.esriSFSHollow;

                    simpleFillSymbol.Outline.Width = 2;

                    ringsSymbol = simpleFillSymbol;
                }

                uniqueRenderer.FieldCount = 1;
                uniqueRenderer.set_Field(0, sField);
                uniqueRenderer.DefaultSymbol = (ISymbol)ringsSymbol;
                uniqueRenderer.UseDefaultSymbol = false;
                uniqueRenderer.DefaultLabel = "";

                // Optional per-ring gallery symbols; when one is found it replaces the generated
                // symbol for that ring completely, outline included.
                ISymbol obj1stSymbol = null;
                ISymbol obj2ndSymbol = null;
                ISymbol obj3rdSymbol = null;

                if (bTransparency)
                {
                    obj1stSymbol = GetBASymbol("FirstRingSymbolSolid", "Fill Symbols");
                    obj2ndSymbol = GetBASymbol("SecondRingSymbolSolid", "Fill Symbols");
                    obj3rdSymbol = GetBASymbol("ThirdRingSymbolSolid", "Fill Symbols");
                }
                else
                {
                    obj1stSymbol = GetBASymbol("FirstRingSymbolHollow", "Fill Symbols");
                    obj2ndSymbol = GetBASymbol("SecondRingSymbolHollow", "Fill Symbols");
                    obj3rdSymbol = GetBASymbol("ThirdRingSymbolHollow", "Fill Symbols");
                }

                // An empty layer or a missing field returns here without assigning a renderer, so
                // the layer keeps its current one.
                int count = pFC.FeatureCount(queryFilter);
                if (count == 0)
                {
                    return;
                }

                if (index == -1)
                {
                    return;
                }

                // Distinct values are kept in an ArrayList with each new value inserted at index
                // 0, so the list ends up in reverse order of first appearance. For example,
                // reading 1, 2, 3, 2 gives [3, 2, 1].
                ArrayList items = new ArrayList();

                {
                    IFeature feature;
                    for (int k = 0; k < count; k++)
                    {
                        // The loop assumes the cursor yields exactly count features; the feature
                        // count and the cursor both use the same empty filter.
                        feature = featureCursor.NextFeature();
                        string val = feature.get_Value(index).ToString();

                        bool changeValue = false;

                        int i = 0;

                        for (i = 0; i < items.Count; i++)
                        {
                            if (items[i].ToString() == val)
                            {
                                changeValue = true;
                                break;
                            }
                        }

                        if (!changeValue)
                        {
                            items.Insert(0, val);
                        }
                    }

                    // The cursor is released here, once all values have been read, because nothing
                    // later in the method needs it.
                    if (Marshal.IsComObject(featureCursor)) Marshal.ReleaseComObject(featureCursor);
                }

                // Given the reversed list, the first three values recorded (obj1stField,
                // obj2ndField, obj3rdField) are the last three distinct values the cursor met.
                // Each value gets a fresh simple fill symbol, solid or hollow, so it can be
                // colored on its own.
                for (int j = 0; j < items.Count; j++)
                {
                    if (obj1stField == null)
                    {
                        obj1stField = items[j];
                    }
                    else if (obj2ndField == null)
                    {
                        obj2ndField = items[j];
                    }
                    else if (obj3rdField == null)
                    {
                        obj3rdField = items[j];
                    }

                    ISimpleFillSymbol symbol = new SimpleFillSymbolClass();

                    if (bTransparency)
                    {
                        symbol.Style = esriSimpleFillStyle.esriSFSSolid;
                    }
                    else
                    {
                        symbol.Style = esriSimpleFillStyle.esriSFSHollow;
                    }

                    uniqueRenderer.AddValue(items[j].ToString(), "", symbol as ISymbol);
                }

                // The ramp is sized to all values even though the first three use fixed colors;
                // Next is called only for the remaining values, so they take ramp colors from the
                // beginning.
                colorRamp.Size = uniqueRenderer.ValueCount;
                
                bool ok;
                colorRamp.CreateRamp(out ok);

                IEnumColors colorsEnum = colorRamp.Colors;
                colorsEnum.Reset();

                for (int i = 0; i < uniqueRenderer.ValueCount; i++)
                {
                    string val = uniqueRenderer.get_Value(i).ToString();

                    bool isCustom = false;

                    // An empty value keeps its plain symbol and label untouched.
                    if (val != "")
                    {
                        val = uniqueRenderer.get_Value(i).ToString();
                        IFillSymbol s = uniqueRenderer.get_Symbol(val) as ISimpleFillSymbol;
                        ISimpleLineSymbol lineSymbol = s.Outline as ISimpleLineSymbol;

                        // The comparisons go in order, so with a single value only obj1stField is
                        // ever read, and with two values obj3rdField is never read.
                        if (val == obj1stField.ToString())
                        {
                            // Ring colors: first yellow (255,255,0), second red (255,0,0), third
                            // blue (0,0,255). Transparent mode uses the color as the fill with a
                            // black outline; hollow mode uses it as the outline color.
                            if (obj1stSymbol != null)
                            {
                                s = obj1stSymbol as IFillSymbol;
                                isCustom = true;
                            }
                            else if (bTransparency)
                            {
                                lineSymbol.Color = GetRGBColor(0, 0, 0);
                                s.Color = GetRGBColor(255, 255, 0);
                            }
                            else
                            {
                                lineSymbol.Color = GetRGBColor(255, 255, 0);
                            }
                        }
                        else if (val == obj2ndField.ToString())
                        {
                            if (obj2ndSymbol != null)
                            {
                                s = obj2ndSymbol as IFillSymbol;
                                isCustom = true;
                            }
                            else if (bTransparency)
                            {
                                lineSymbol.Color = GetRGBColor(0, 0, 0);
                                s.Color = GetRGBColor(255, 0, 0);
                            }
                            else
                            {
                                lineSymbol.Color = GetRGBColor(255, 0, 0);
                            }
                        }
                        else if (val == obj3rdField.ToString())
                        {
                            if (obj3rdSymbol != null)
                            {
                                s = obj3rdSymbol as IFillSymbol;
                                isCustom = true;
                            }
                            else if (bTransparency)
                            {
                                lineSymbol.Color = GetRGBColor(0, 0, 0);
                                s.Color = GetRGBColor(0, 0, 255);
                            }
                            else
                            {
                                lineSymbol.Color = GetRGBColor(0, 0, 255);
                            }
                        }
                        else if (bTransparency)
                        {
                            lineSymbol.Color = GetRGBColor(0, 0, 0);
                            s.Color = colorsEnum.Next();
                        }
                        else
                        {
                            lineSymbol.Color = colorsEnum.Next();
                        }

                        // Gallery symbols keep their own outline; generated ones get width 1 when
                        // transparent and 2 when hollow, and the outline is assigned back so the
                        // change applies.
                        if (!isCustom)
                        {
                            if (bTransparency)
                            {
                                lineSymbol.Width = 1;
                            }
                            else
                            {
                                lineSymbol.Width = 2;
                            }
                            s.Outline = lineSymbol;
                        }                        

                        uniqueRenderer.set_Symbol(val, s as ISymbol);
                        // Appends a space and sDistanceUnit to whatever label the renderer holds
                        // for the value. For example, a label "3" with unit "Miles" becomes "3
                        // Miles".
                        uniqueRenderer.set_Label(val, uniqueRenderer.get_Label(val) + " " + sDistanceUnit);
                    }
                }

                uniqueRenderer.ColorScheme = "Custom";
                uniqueRenderer.set_FieldType(0, true);
                
                pGFLayer.Renderer = uniqueRenderer as IFeatureRenderer;
                // The display field is set to the ring field so that identifying a feature shows
                // its ring value.
                pGFLayer.DisplayField = sField;

                SetRendererPropertyPageClassID(pGFLayer, s_uniqueValuePropertyPageClassUID);

                if (bTransparency)
                {
                    // pFeatLayer is the same object as pGFLayer seen through another interface, so
                    // the 50% transparency applies to this layer.
                    ILayerEffects pLayerEffects = pFeatLayer as ILayerEffects;
                    pLayerEffects.Transparency = 50;
                }
            }
            catch(Exception ex)
            {
                // Exceptions are only logged here; the layer keeps whatever renderer it had before
                // the failure.
                Logger.Trace(ex.ToString());
            }
        }

        /// <summary>
        /// A non-negative field index gives a 5-class graduated renderer with the grid outline; a
        /// negative index gives a single hollow symbol drawn only with the grid outline.
        /// </summary>
        public static void CreateSymbolsGrid(IGeoFeatureLayer pGFL, int nField)
        {
            IField pField;
            int iMin, decPlaces;

            if (nField >= 0)
            {
                pField = pGFL.FeatureClass.Fields.get_Field(nField);
                if (esriFieldType.esriFieldTypeDouble == (pField.Type))
                {
                    iMin = 6;

                    // Decimal places for double fields are the field's Scale, capped at 6. For
                    // example, Scale 2 gives labels like "12.35", and Scale 10 is capped to six
                    // decimals.
                    decPlaces = pField.Scale < iMin ? pField.Scale : iMin;

                    CreateSymbolsGraduated(pGFL, nField, 5, CreateGridOutlineSymbol(), (short)decPlaces, "GridsRamp");
                }
                else
                {
                    // Non-double fields, such as integers, are labeled with whole numbers (format
                    // "0").
                    CreateSymbolsGraduated(pGFL, nField, 5, CreateGridOutlineSymbol(), 0, "GridsRamp");
                }
            }
            else
            {
                ISimpleRenderer pSR = new SimpleRendererClass();
                ISimpleFillSymbol pSFS = new SimpleFillSymbolClass();
                pSFS.Style = esriSimpleFillStyle.esriSFSHollow;
                pSFS.Outline = CreateGridOutlineSymbol();
                pSR.Symbol = pSFS as ISymbol;
                pSR.Label = "";
                pGFL.Renderer = pSR as IFeatureRenderer;
                SetRendererPropertyPageClassID(pGFL, s_singleSymbolPropertyPageClassUID);
            }
        }

        /// <summary>
        /// Five natural-breaks classes on the given field with no outline override, 4 decimal
        /// places in labels, and colors from "GravityModelRamp" or the default HSV ramp.
        /// </summary>
        public static void CreateSymbolsGravityModel(IGeoFeatureLayer pGFL, int nField)
        {
            CreateSymbolsGraduated(pGFL, nField, 5, null, "GravityModelRamp");
        }

        public static void CreateSymbolsGraduated(IGeoFeatureLayer pGFL, int nField, int nClasses, ILineSymbol outline, string colorRampName)
        {
            // Fills in a default of 4 decimal places for labels.
            CreateSymbolsGraduated(pGFL, nField, nClasses, outline, 4, colorRampName);
        }

        public static void CreateSymbolsGraduated(IGeoFeatureLayer pGFL, int nField, int nClasses, ILineSymbol outline, short decimalPlaces, string colorRampName)
        {
            try
            {
                string sFormat;
                int i;
                // Builds the numeric label format from decimalPlaces. For example, 3 gives "0.000"
                // and 0 gives "0"; a negative value is treated like 0.
                sFormat = "0";
                if (decimalPlaces > 0)
                {
                    sFormat += ".";
                }
                for (i = 0; i < decimalPlaces; i++)
                {
                    sFormat += "0";
                }

                IEnumColors enumColor;

                // One more color than the requested class count is generated; colors are taken
                // from the start in class order.
                enumColor = GetColorRampColors(nClasses + 1, colorRampName);

                ITableHistogram pTableHistog = new BasicTableHistogramClass();
                pTableHistog.Table = pGFL.FeatureClass as ITable;
                // The histogram runs over the whole feature class table for this field, so
                // definition queries and selections on the layer have no effect on the breaks.
                pTableHistog.Field = pGFL.FeatureClass.Fields.get_Field(nField).Name;

                object pXValues, pYValues;
                IBasicHistogram pBasicHistog = pTableHistog as IBasicHistogram;
                pBasicHistog.GetHistogram(out pXValues, out pYValues);

                NaturalBreaks pNaturalBreaksClassify = new NaturalBreaksClass();

                // nClasses is passed by ref and may be changed by the classifier; the code then
                // reads the actual class count from the ClassBreaks array rather than from
                // nClasses.
                pNaturalBreaksClassify.Classify(pXValues, pYValues, ref nClasses);
                // ClassBreaks holds the minimum followed by each upper bound, so its length is the
                // class count plus one. For example, [0, 10, 25, 40] describes 3 classes.
                int lNumBreaks = ((double[])pNaturalBreaksClassify.ClassBreaks).Length;

                IClassBreaksRenderer classRenderer = new ClassBreaksRendererClass();
                classRenderer.Field = pGFL.FeatureClass.Fields.get_Field(nField).Name;

                // With [0, 10, 25, 40]: BreakCount 3, MinimumBreak 0, and upper breaks 10, 25 and
                // 40 for classes 0, 1 and 2.
                classRenderer.BreakCount = lNumBreaks - 1;
                classRenderer.MinimumBreak = ((double[])pNaturalBreaksClassify.ClassBreaks)[0];

                int j;
                for (j = 0; j < lNumBreaks - 1; j++)
                {
                    classRenderer.set_Break(j, ((double[])pNaturalBreaksClassify.ClassBreaks)[j + 1]);
                }

                ISymbol pSym = null;

                for (j = 0; j < lNumBreaks - 1; j++)
                {
                    // Only polygon and point layers get a symbol built in this loop; for any other
                    // shape type pSym keeps its starting value.
                    if (ESRI.ArcGIS.Geometry.esriGeometryType.esriGeometryPolygon == pGFL.FeatureClass.ShapeType)
                    {
                        pSym = new SimpleFillSymbolClass();
                        ISimpleFillSymbol pSFS = pSym as ISimpleFillSymbol;
                        pSFS.Color = enumColor.Next();
                        // The same outline object is shared by every class symbol when one is
                        // supplied; otherwise each fill keeps its default outline.
                        if (outline != null)
                            pSFS.Outline = outline;
                    }
                    else if (ESRI.ArcGIS.Geometry.esriGeometryType.esriGeometryPoint == pGFL.FeatureClass.ShapeType)
                    {
                        pSym = new SimpleMarkerSymbolClass();
                        ISimpleMarkerSymbol pSMS = pSym as ISimpleMarkerSymbol;
                        pSMS.Color = enumColor.Next();
                        pSMS.Style = esriSimpleMarkerStyle.esriSMSCircle;
                        pSMS.Size = 4.0;
                        pSMS.Outline = false;
                    }
                    classRenderer.set_Symbol(j, pSym);

                    // Labels for [0, 10, 25, 40] with format "0": "< 10", "10 - 25", "25 - 40".
                    // The first class shows only its upper bound.
                    if (j == 0)
                    {
                        classRenderer.set_Label(j, "< " + ((double[])pNaturalBreaksClassify.ClassBreaks)[j + 1].ToString(sFormat));
                    }
                    else
                    {
                        classRenderer.set_Label(j, ((double[])pNaturalBreaksClassify.ClassBreaks)[j].ToString(sFormat) + " - " + ((double[])pNaturalBreaksClassify.ClassBreaks)[j + 1].ToString(sFormat));
                    }
                }

                // Starts with the feature class alias, then prefers the layer's own field alias
                // when the layer exposes ITableFields; if that cast or lookup fails, the feature
                // class alias stays.
                string sAlias = pGFL.DisplayFeatureClass.Fields.get_Field(nField).AliasName;
                
                try
                {
                    ITableFields tableFields = (ITableFields)pGFL;
                    sAlias = tableFields.get_FieldInfo(nField).Alias;
                }
                catch
                {
                }

                ILegendInfo pLegendInfo = classRenderer as ILegendInfo;

                // The legend group heading shows the field alias above the classes.
                pLegendInfo.get_LegendGroup(0).Heading = sAlias;

                IClassBreaksUIProperties classBreakProps = (IClassBreaksUIProperties)classRenderer;
                classBreakProps.ColorRamp = "MyCustomRamp";

                for (int nBreakIter = 0; nBreakIter < lNumBreaks - 1; nBreakIter++)
                {
                    // The UI low breaks repeat the lower edge of each class. For [0, 10, 25, 40]
                    // they are 0, 10 and 25.
                    classBreakProps.set_LowBreak(nBreakIter, ((double[])pNaturalBreaksClassify.ClassBreaks)[nBreakIter]);
                }
                //' This is the function that will remove classes that have a count of
                //' 0.
                classBreakProps.ShowClassGaps = false;

                pGFL.Renderer = classRenderer as IFeatureRenderer;

                SetRendererPropertyPageClassID(pGFL, s_graduatedColorPropertyPageClassUID);
            }
            catch
            {
                // Any failure in building the renderer leaves the layer with no renderer.
                pGFL.Renderer = null;
            }
        }

        //Create Symbole for grid ouline
        public static ILineSymbol CreateGridOutlineSymbol()
        {
            ILineSymbol outline = GetBASymbol("GridOutlineSymbol", "Line Symbols") as ILineSymbol;

            if (outline == null)
            {
                ISimpleLineSymbol l = new SimpleLineSymbolClass();
                l.Color = GetRGBColor(195, 99, 79);
                l.Style = esriSimpleLineStyle.esriSLSSolid;
                l.Width = 2;

                outline = l;
            }

            return outline;
        }

        //Creates customized COLOR and LABEL for each contour (polygon-feature)
        public static void CreateSymbolsContours(IGeoFeatureLayer GFL, bool bDonut)
        {
            try
            {
                // Each contour feature becomes its own class, so the class count equals the
                // feature count, and the renderer keys on the object ID field.
                QueryFilter filter = new QueryFilterClass();
                int lNumClasses = GFL.FeatureClass.FeatureCount(filter);
                IEnumColors colors;

                // One color more than the number of features; the loop below takes them in order
                // starting from the highest j.
                colors = GetColorRampColors(lNumClasses + 1, "ContoursRamp");

                ISimpleFillSymbol pSym;
                pSym = new SimpleFillSymbolClass();
                int j;
                pSym.Style = esriSimpleFillStyle.esriSFSSolid;
                // This symbol only serves as the unused default; every class gets its own new fill
                // in the loop.
                pSym.Outline.Width = 0.4;

                IUniqueValueRenderer uniqueRenderer = new UniqueValueRendererClass();

                uniqueRenderer.FieldCount = 1;
                uniqueRenderer.set_Field(0, GFL.FeatureClass.OIDFieldName);
                uniqueRenderer.DefaultSymbol = (ISymbol)pSym;
                uniqueRenderer.UseDefaultSymbol = false;
                uniqueRenderer.DefaultLabel = "";
                string sHeading;
                // The legend heading text comes from a resource string so it can be localized.
                sHeading = RMW.GetStr("IDS_CONTOURS_GRLAYER_LABEL", typeof(RendererUtilities));

                // Labels are built from the "Radius" field; if that field is missing the index is
                // -1, get_Value throws, and the empty catch leaves the layer as it was.
                int labelFieldIndex = GFL.FeatureClass.FindField("Radius");
                string sTitle;

                IFeatureCursor featCursor = GFL.Search(filter, false);

                // Walks j from the last class down to 0. GetFeature(j) reads a feature by object
                // ID, so labels come from the features whose IDs are j and j+1.
                for (j = lNumClasses - 1; j > -1; j--)
                {
                    pSym = new SimpleFillSymbolClass();
                    pSym.Color = colors.Next();

                    // In donut mode every class except the top one is labeled as a range from the
                    // radius of feature j+1 to that of feature j; otherwise, and for the top
                    // class, the label is "< " plus the radius.
                    if (bDonut && j < lNumClasses - 1)
                    {
                        sTitle = Convert.ToString(GFL.FeatureClass.GetFeature(j + 1).get_Value(labelFieldIndex)) + " - ";
                    }
                    else
                    {
                        sTitle = "< ";
                    }
                    sTitle = sTitle + Convert.ToString(GFL.FeatureClass.GetFeature(j).get_Value(labelFieldIndex));

                    // Maps the cursor's next feature to a renderer key. For three features
                    // returned with IDs 0, 1 and 2 in that order, the loop pairs j = 2, 1, 0 with
                    // keys 2, 1, 0, so each key is used once.
                    int val = lNumClasses - featCursor.NextFeature().OID - 1;

                    uniqueRenderer.AddValue(val.ToString(), sHeading, pSym as ISymbol);
                    uniqueRenderer.set_Symbol(val.ToString(), pSym as ISymbol);
                    uniqueRenderer.set_Label(val.ToString(), sTitle);
                }

                GFL.Renderer = uniqueRenderer as IFeatureRenderer;

                SetRendererPropertyPageClassID(GFL, s_graduatedColorPropertyPageClassUID);

                ILayerEffects pLayerEffects = GFL as ILayerEffects;
                // The contour layer is always set to 50% transparency, with no parameter to turn
                // it off.
                pLayerEffects.Transparency = 50;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns nNumColors colors from the named BA ramp, or from an HSV ramp running from
        /// (245,255,0) to (255,0,0) when the name is empty or not found in the gallery.
        /// </summary>
        private static IEnumColors GetColorRampColors(int nNumColors, string colorRampName)
        {
            IColorRamp algRampColors = null;

            if (!string.IsNullOrEmpty(colorRampName))
            {
                algRampColors = GetBAColorRamp(colorRampName);
            }

            if (algRampColors == null)
            {
                algRampColors = new AlgorithmicColorRampClass();
                IAlgorithmicColorRamp algColors = (IAlgorithmicColorRamp)algRampColors;
                algColors.Algorithm = esriColorRampAlgorithm.esriHSVAlgorithm;

                IRgbColor startRGB = new RgbColorClass();
                startRGB.Red = 245;
                startRGB.Green = 255;
                startRGB.Blue = 0;
                IRgbColor endRGB = new RgbColorClass();
                endRGB.Red = 255;
                endRGB.Green = 0;
                endRGB.Blue = 0;

                algColors.FromColor = startRGB;
                algColors.ToColor = endRGB;
            }

            // Size is set on whichever ramp was chosen, so a gallery ramp is resized in place
            // before its colors are generated.
            algRampColors.Size = nNumColors;
            bool bOk = true;
            // The success flag is not checked; the Colors enumeration is returned as the ramp
            // produced it.
            algRampColors.CreateRamp(out bOk);
            return algRampColors.Colors;
        }

        /// <summary>
        /// Builds a circle marker of size 10 with no outline in the given color; the parameterless
        /// overload below uses black.
        /// </summary>
        public static ISymbol CreateSymbolPoint(IRgbColor color)
        {
            ISimpleMarkerSymbol pSym = new SimpleMarkerSymbolClass();
            pSym.Color = color;
            pSym.Style = esriSimpleMarkerStyle.esriSMSCircle;
            pSym.Size = 10;
            pSym.Outline = false;

            return pSym as ISymbol;
        }

        public static ISymbol CreateSymbolPoint()
        {
            return CreateSymbolPoint(GetRGBColor(0, 0, 0));
        }

        /// <summary>
        /// Builds, but does not assign to any layer, a simple renderer whose symbol is the named
        /// gallery marker, or a 10-point circle with no outline when the name is not found.
        /// </summary>
        public static IFeatureRenderer CreateSimplePointRenderer(string symbolName)
        {
            ISimpleRenderer pSimpleRend = new SimpleRendererClass();

            ISymbol pointSymbol = GetBASymbol(symbolName, "Marker Symbols");

            if (pointSymbol == null)
            {
                pointSymbol = new SimpleMarkerSymbolClass() as ISymbol;
                ISimpleMarkerSymbol sms = pointSymbol as ISimpleMarkerSymbol;
                sms.Style = esriSimpleMarkerStyle.esriSMSCircle;
                sms.Size = 10.0;
                sms.Outline = false;
            }

            pSimpleRend.Label = "";
            pSimpleRend.Symbol = pointSymbol;
            pSimpleRend.Description = "";

            return pSimpleRend as IFeatureRenderer;
        }

        /// <summary>
        /// Draws features whose field equals outValue with the first target symbol (yellow,
        /// 255,255,0) and those equal to inValue with the second (red, 255,0,0). All other values
        /// are not drawn, because the default symbol is off.
        /// </summary>
        public static void CreateSymbolsTargetMap(IGeoFeatureLayer GFL, string fieldName, string outValue, string inValue, bool isTransparent)
        {
            IUniqueValueRenderer renderer = new UniqueValueRendererClass();

            ISimpleFillSymbol symbl = new SimpleFillSymbolClass();

            symbl.Style = esriSimpleFillStyle.esriSFSHollow;
            symbl.Outline.Width = 2;

            renderer.FieldCount = 1;
            renderer.set_Field(0, fieldName);
            renderer.DefaultSymbol = (ISymbol)symbl;
            renderer.UseDefaultSymbol = false;
            renderer.DefaultLabel = "Unclassified";
            ISymbol outValSym = null;
            ISymbol inValSym = null;

            // Transparent mode uses solid fills in the target colors with a 50% transparent layer;
            // otherwise hollow fills outlined in those colors, where the white fill color is not
            // drawn because of the hollow style.
            if (isTransparent)
            {
                outValSym = GetBASymbol("TargetMapFillColor1Transparent", "Fill Symbols");
                inValSym = GetBASymbol("TargetMapFillColor2Transparent", "Fill Symbols");

                if (outValSym == null)
                {
                    outValSym = CreateSimpleFillSymbol(esriSimpleFillStyle.esriSFSSolid, 1, GetRGBColor(255, 255, 0), GetRGBColor(255, 255, 0)) as ISymbol;
                }

                if (inValSym == null)
                {
                    inValSym = CreateSimpleFillSymbol(esriSimpleFillStyle.esriSFSSolid, 1, GetRGBColor(255, 0, 0), GetRGBColor(255, 0, 0)) as ISymbol;
                }
            }
            else
            {
                outValSym = GetBASymbol("TargetMapFillColor1", "Fill Symbols");
                inValSym = GetBASymbol("TargetMapFillColor2", "Fill Symbols");


                if (outValSym == null)
                {
                    outValSym = CreateSimpleFillSymbol(esriSimpleFillStyle.esriSFSHollow, 1, GetRGBColor(255, 255, 0), GetRGBColor(255, 255, 255)) as ISymbol;
                }

                if (inValSym == null)
                {
                    inValSym = CreateSimpleFillSymbol(esriSimpleFillStyle.esriSFSHollow, 1, GetRGBColor(255, 0, 0), GetRGBColor(255, 255, 255)) as ISymbol;
                }
            }

            // AddValue is given an empty label, and no label is set afterwards for these two
            // values.
            renderer.AddValue(outValue, "", outValSym);
            renderer.AddValue(inValue, "", inValSym);

            GFL.Renderer = renderer as IFeatureRenderer;
            GFL.DisplayField = fieldName;

            SetRendererPropertyPageClassID(GFL, s_uniqueValuePropertyPageClassUID);

            if (isTransparent)
            {
                ILayerEffects pLayerEffects = GFL as ILayerEffects;
                pLayerEffects.Transparency = 50;
            }
        }

        //Creates UID class using the unique ID
        private static UID CreateUID(string guid)
        {
            // Sets the GUID string on a new UID object and returns it; any exception while doing
            // so gives null.
            try
            {
                IUID pUID = new UIDClass();
                pUID.Value = guid;
                return pUID as UID;
            }
            catch
            {
            }
            return null;
        }

        //Creates unique colors for each area(polygon-feature)
        private static IEnumColors CreateColorsPenetrationMap(int numColors) //output Red and Green colors
        {
            IColorRamp colorRamp = new AlgorithmicColorRampClass();
            (colorRamp as IAlgorithmicColorRamp).Algorithm = esriColorRampAlgorithm.esriHSVAlgorithm;

            IRgbColor color1 = GetBAColor("PenetrationMapColor1", "Colors");
            IRgbColor color2 = GetBAColor("PenetrationMapColor2", "Colors");

            if (color1 == null)
            {
                color1 = GetRGBColor(0, 255, 0);
            }
            if (color2 == null)
            {
                color2 = GetRGBColor(255, 0, 0);
            }

            (colorRamp as IAlgorithmicColorRamp).FromColor = color1;
            (colorRamp as IAlgorithmicColorRamp).ToColor = color2;
            (colorRamp as IAlgorithmicColorRamp).Size = numColors;

            bool ok = false;
            colorRamp.CreateRamp(out ok);
            if (ok)
            {
                return colorRamp.Colors;
            }

            return null;
        }

        public static void CreateSymbolsPenetrationMap(IGeoFeatureLayer GFL, string fieldName, bool isTransparent)
        {
            int nClasses = 5,
                nNumColors = nClasses + 1;

            // Five natural-breaks classes with six colors generated; only the first lNumBreaks - 1
            // colors are used.
            IEnumColors colors = CreateColorsPenetrationMap(nNumColors);
            ITableHistogram pTableHistog = new BasicTableHistogramClass();

            pTableHistog.Table = GFL.FeatureClass as ITable;
            // The field is looked up by name and then its Name is read back, so the histogram uses
            // the field's stored name.
            int fieldIndex = GFL.FeatureClass.Fields.FindField(fieldName);
            pTableHistog.Field = GFL.FeatureClass.Fields.get_Field(fieldIndex).Name;

            object pXValues, pYValues;

            IBasicHistogram basicHistog = pTableHistog as IBasicHistogram;
            basicHistog.GetHistogram(out pXValues, out pYValues);

            NaturalBreaks naturalBreaksClassify = new NaturalBreaksClass();
            // nClasses may be changed by the classifier; the class count used below comes from the
            // ClassBreaks array length.
            naturalBreaksClassify.Classify(pXValues, pYValues, ref nClasses);
            int lNumBreaks = ((double[])naturalBreaksClassify.ClassBreaks).Length;

            double[] breakValues = (double[])naturalBreaksClassify.ClassBreaks;

            IClassBreaksRenderer classRenderer = new ClassBreaksRendererClass();

            classRenderer.Field = fieldName;
            classRenderer.BreakCount = lNumBreaks - 1;
            classRenderer.MinimumBreak = ((double[])naturalBreaksClassify.ClassBreaks)[0];

            int j;
            for (j = 0; j < lNumBreaks - 1; j++)
            {
                classRenderer.set_Break(j, ((double[])naturalBreaksClassify.ClassBreaks)[j + 1]);
            }

            for (j = 0; j < lNumBreaks - 1; j++)
            {
                ISimpleFillSymbol pSFS = new SimpleFillSymbolClass();
                pSFS.Color = colors.Next();

                classRenderer.set_Symbol(j, pSFS as ISymbol);
                // Every label shows low and high bounds with format "##0.0##" and a percent sign.
                // For example, breaks 3 and 12.5 give "3.0 - 12.5%", and 0.12345 shows as "0.123".
                classRenderer.set_Label(j, breakValues[j].ToString("##0.0##") + " - " + breakValues[j + 1].ToString("##0.0##") + "%");
            }

            ILegendInfo pLegendInfo = classRenderer as ILegendInfo;

            // The legend heading is cleared, so no field name is shown above the classes.
            pLegendInfo.get_LegendGroup(0).Heading = "";

            IClassBreaksUIProperties classBreakProps = (IClassBreaksUIProperties)classRenderer;
            classBreakProps.ColorRamp = "MyCustomRamp";

            for (int nBreakIter = 0; nBreakIter < lNumBreaks - 1; nBreakIter++)
            {
                classBreakProps.set_LowBreak(nBreakIter, ((double[])naturalBreaksClassify.ClassBreaks)[nBreakIter]);
            }

            // There is no try block in this method, so a failure in the histogram or
            // classification reaches the caller with the layer's renderer unchanged.
            classBreakProps.ShowClassGaps = false;

            GFL.Renderer = classRenderer as IFeatureRenderer;

            SetRendererPropertyPageClassID(GFL, s_graduatedColorPropertyPageClassUID);

            if (isTransparent)
            {
                ILayerEffects pLayerEffects = GFL as ILayerEffects;
                pLayerEffects.Transparency = 50;
            }
        }

        /// <summary>
        /// Creates a simple line with the given width and color, keeping the default line style.
        /// </summary>
        public static ILineSymbol CreateLineSymbol(double width, IColor color)
        {
            ILineSymbol symbl = new SimpleLineSymbolClass();

            symbl.Width = width;
            symbl.Color = color;

            return symbl;
        }

        /// <summary>
        /// Returns the SimpleFillSymbol coclass type, so callers cast it to ISymbol; with the
        /// hollow style the fill color is kept but not drawn.
        /// </summary>
        public static SimpleFillSymbol CreateSimpleFillSymbol(esriSimpleFillStyle style, double outlineWidth, IColor outlineColor, IColor fillColor)
        {
            SimpleFillSymbol symbl = new SimpleFillSymbolClass();

            symbl.Style = style;
            symbl.Outline = CreateLineSymbol(outlineWidth, outlineColor);
            symbl.Color = fillColor;

            return symbl;
        }

        //Creates customized COLOR and LABEL for each polygon-feature
        public static void CreateSymbolsGamePlanMap(IGeoFeatureLayer GFL, string fieldName, string value1, string value2, string value3, string value4, bool isTransparent)
        {
            IUniqueValueRenderer renderer = new UniqueValueRendererClass();

            ISimpleFillSymbol symbl = new SimpleFillSymbolClass();

            symbl.Style = esriSimpleFillStyle.esriSFSHollow;
            symbl.Outline.Width = 2;

            renderer.FieldCount = 1;
            renderer.set_Field(0, fieldName);
            renderer.DefaultSymbol = (ISymbol)symbl;
            renderer.UseDefaultSymbol = false;
            renderer.DefaultLabel = "Unclassified";

            ISymbol s1 = null; ISymbol s2 = null; ISymbol s3 = null; ISymbol s4 = null;

            if (isTransparent)
            {
                s1 = GetBASymbol("GamePlanMap" + value1 + "Transparent", "Fill Symbols");
                s2 = GetBASymbol("GamePlanMap" + value2 + "Transparent", "Fill Symbols");
                s3 = GetBASymbol("GamePlanMap" + value3 + "Transparent", "Fill Symbols");
                s4 = GetBASymbol("GamePlanMap" + value4 + "Transparent", "Fill Symbols");

                // Fallback RGB colors in value order: (239,145,3), (0,159,80), (6,147,215),
                // (216,216,216). Transparent mode fills with them; hollow mode only outlines with
                // them.
                if (s1 == null)
                {
                    s1 = CreateSimpleFillSymbol(esriSimpleFillStyle.esriSFSSolid, 1, GetRGBColor(239, 145, 3), GetRGBColor(239, 145, 3)) as ISymbol;
                }

                if (s2 == null)
                {
                    s2 = CreateSimpleFillSymbol(esriSimpleFillStyle.esriSFSSolid, 1, GetRGBColor(0, 159, 80), GetRGBColor(0, 159, 80)) as ISymbol;
                }

                if (s3 == null)
                {
                    s3 = CreateSimpleFillSymbol(esriSimpleFillStyle.esriSFSSolid, 1, GetRGBColor(6, 147, 215), GetRGBColor(6, 147, 215)) as ISymbol;
                }

                if (s4 == null)
                {
                    s4 = CreateSimpleFillSymbol(esriSimpleFillStyle.esriSFSSolid, 1, GetRGBColor(216, 216, 216), GetRGBColor(216, 216, 216)) as ISymbol;
                }
            }
            else
            {
                s1 = GetBASymbol("GamePlanMap" + value1, "Fill Symbols");
                s2 = GetBASymbol("GamePlanMap" + value2, "Fill Symbols");
                s3 = GetBASymbol("GamePlanMap" + value3, "Fill Symbols");
                s4 = GetBASymbol("GamePlanMap" + value4, "Fill Symbols");

                if (s1 == null)
                {
                    s1 = CreateSimpleFillSymbol(esriSimpleFillStyle.esriSFSHollow, 1, GetRGBColor(239, 145, 3), GetRGBColor(255, 255, 255)) as ISymbol;
                }

                if (s2 == null)
                {
                    s2 = CreateSimpleFillSymbol(esriSimpleFillStyle.esriSFSHollow, 1, GetRGBColor(0, 159, 80), GetRGBColor(255, 255, 255)) as ISymbol;
                }

                if (s3 == null)
                {
                    s3 = CreateSimpleFillSymbol(esriSimpleFillStyle.esriSFSHollow, 1, GetRGBColor(6, 147, 215), GetRGBColor(255, 255, 255)) as ISymbol;
                }

                if (s4 == null)
                {
                    s4 = CreateSimpleFillSymbol(esriSimpleFillStyle.esriSFSHollow, 1, GetRGBColor(216, 216, 216), GetRGBColor(255, 255, 255)) as ISymbol;
                }
            }

            // If two of the four values are equal, AddValue is called twice with the same key.
            renderer.AddValue(value1, "", s1);
            renderer.AddValue(value2, "", s2);
            renderer.AddValue(value3, "", s3);
            renderer.AddValue(value4, "", s4);

            GFL.Renderer = renderer as IFeatureRenderer;
            GFL.DisplayField = fieldName;

            SetRendererPropertyPageClassID(GFL, s_uniqueValuePropertyPageClassUID);

            if (isTransparent)
            {
                ILayerEffects pLayerEffects = GFL as ILayerEffects;
                pLayerEffects.Transparency = 50;
            }   
        }

        //Creates customized COLOR and LABEL for each Thiessen polygon
        public static void CreateSymbolsThiessenPolygons(IGeoFeatureLayer pGFLayer, string sField, bool bTranparent)
        {
            // The feature class and cursor are obtained before the try, so a failure here is not
            // covered by the finally below.
            IFeatureLayer pFeatLayer = pGFLayer as IFeatureLayer;
            IFeatureClass pFC = pFeatLayer.FeatureClass;

            int index = pFC.Fields.FindField(sField);
            IQueryFilter queryFilter = new QueryFilterClass();
            IFeatureCursor featureCursor = pFC.Search(queryFilter, true);

            try
            {
                IColorRamp colorRamp = GetBAColorRamp("ThiessenRamp");

                if (colorRamp == null)
                {
                    IRandomColorRamp randomColorRamp = new RandomColorRampClass();
                    randomColorRamp.MinSaturation = 5;
                    randomColorRamp.MaxSaturation = 90;
                    randomColorRamp.MinValue = 30;
                    randomColorRamp.MaxValue = 100;
                    randomColorRamp.StartHue = 30;
                    randomColorRamp.EndHue = 240;
                    randomColorRamp.UseSeed = true;

                    colorRamp = randomColorRamp;
                }

                IUniqueValueRenderer uniRenderer = new UniqueValueRendererClass();
                // Used only as the renderer's default symbol, which is not drawn because
                // UseDefaultSymbol is false.
                IFillSymbol thiessenSymbol = GetBASymbol("ThiessenSymbol", "Fill Symbols") as IFillSymbol;

                if (thiessenSymbol == null )
                {
                    ISimpleFillSymbol simpleFillSymbol = new SimpleFillSymbolClass();
                    simpleFillSymbol.Style = esriSimpleFillStyle.esriSFSSolid;

                    simpleFillSymbol.Outline.Width = 1;

                    thiessenSymbol = simpleFillSymbol;
                }

                uniRenderer.FieldCount = 1;
                uniRenderer.set_Field(0, sField);
                uniRenderer.DefaultSymbol = (ISymbol)thiessenSymbol;
                uniRenderer.UseDefaultSymbol = false;
                uniRenderer.DefaultLabel = "";

                long count = (long)pFC.FeatureCount(queryFilter);
                // Returns without setting a renderer when the layer is empty or the field is
                // missing; the finally still runs.
                if (count == 0 || index == -1)
                {
                    return;
                }

                IFeature feature = null;

                for (int j = 0; j < count; j++)
                {
                    {
                        // A gallery lookup happens for every feature, including those whose value
                        // is already in the renderer, because the lookup comes before the
                        // duplicate check.
                        IFillSymbol pSym = GetBASymbol("ThiessenSymbol", "Fill Symbols") as IFillSymbol;

                        if (pSym == null)
                        {
                            ISimpleFillSymbol symbol = new SimpleFillSymbolClass();
                            symbol.Style = esriSimpleFillStyle.esriSFSSolid;

                            pSym = symbol as IFillSymbol;
                        }

                        feature = featureCursor.NextFeature();
                        string val = feature.get_Value(index).ToString();

                        bool changeValue = false;
                        // Linear scan of the values added so far, the same check
                        // RendererContainsValue performs, so each distinct value is added once.
                        for (int i = 0; i < uniRenderer.ValueCount; i++)
                        {
                            if (uniRenderer.get_Value(i) == val)
                            {
                                changeValue = true;
                                break;
                            }
                        }

                        if (!changeValue)
                        {
                            uniRenderer.AddValue(val, "", pSym as ISymbol);
                            uniRenderer.set_Label(val, val);
                            uniRenderer.set_Symbol(val, pSym as ISymbol);
                        }
                    }
                }

                // One ramp color per distinct value, assigned in the order the values were first
                // met; an empty value keeps its symbol and takes no color.
                colorRamp.Size = uniRenderer.ValueCount;
                bool bOk = true;
                colorRamp.CreateRamp(out bOk);

                IEnumColors colorsEnum = colorRamp.Colors;
                colorsEnum.Reset();

                for (int i = 0; i < uniRenderer.ValueCount; i++)
                {
                    string val = uniRenderer.get_Value(i);

                    if (val != "")
                    {
                        val = uniRenderer.get_Value(i);
                        IFillSymbol s = uniRenderer.get_Symbol(val) as IFillSymbol;
                        s.Color = colorsEnum.Next();                        

                        uniRenderer.set_Symbol(val, s as ISymbol);
                    }
                }

                uniRenderer.ColorScheme = "Custom";
                uniRenderer.set_FieldType(0, true);
                pGFLayer.Renderer = uniRenderer as IFeatureRenderer;
                pGFLayer.DisplayField = sField;

                SetRendererPropertyPageClassID(pGFLayer, s_uniqueValuePropertyPageClassUID);

                if (bTranparent)
                {
                    ILayerEffects pLayerEffects = pGFLayer as ILayerEffects;
                    pLayerEffects.Transparency = 50;
                }
            }
            finally
            {
                // Runs on every exit, including the early return and any exception from inside the
                // try, and releases the wrapper for the feature class read at the top.
                if (Marshal.IsComObject(pFC)) Marshal.ReleaseComObject(pFC);
            }
        }

        /// <summary>
        /// Returns classes colors for market penetration maps. The "MarketPenetrationRamp" gallery
        /// ramp is tried only when an application and document are available; otherwise, or when
        /// that ramp is missing, an HSV ramp from green (0,255,0) to dark green (0,100,0) is used.
        /// </summary>
        public static IEnumColors CreateColorsMP(int classes)
        {
            object applicationObj = Utilities.GetApplicationObject();
            object mxDoc = null;
            if (applicationObj != null)
            {
                mxDoc = Utilities.GetMxDocumentObject(applicationObj);
            }
            IColorRamp mCustomColorRamp = null;
            if (mxDoc != null)
            {
                mCustomColorRamp = GetBAColorRamp("MarketPenetrationRamp");

                if (mCustomColorRamp != null)
                {
                    // The gallery ramp is resized in place and its colors are returned whether or
                    // not CreateRamp reports success.
                    mCustomColorRamp.Size = classes;
                    bool ok;

                    mCustomColorRamp.CreateRamp(out ok);
                    return mCustomColorRamp.Colors;
                }
            }

            if (mCustomColorRamp == null)
            {
                // Create a color ramp for the renderer
                mCustomColorRamp = new AlgorithmicColorRampClass();

                IAlgorithmicColorRamp algColors = mCustomColorRamp as IAlgorithmicColorRamp;

                algColors.FromColor = GetRGBColor(0, 255, 0);
                algColors.ToColor = GetRGBColor(0, 100, 0);
                algColors.Algorithm = esriColorRampAlgorithm.esriHSVAlgorithm;

                // Set the size of the color lpRamp to equal the number of breaks
                // in the renderer
                algColors.Size = classes;
                bool ok2;

                // Generate the colors found in the ramp
                mCustomColorRamp.CreateRamp(out ok2);

                if (!ok2)
                {
                    mCustomColorRamp = null;
                }

                return mCustomColorRamp.Colors;
            }

            return null;
        }

        /// <summary>
        /// Searches every color ramp in the document's own style gallery, in any style set and
        /// category, for the first exact name match and returns its colors as a list. The list is
        /// empty when desktop utilities are absent, the name is not found, or CreateRamp fails.
        /// </summary>
        public static ArrayList GetColorCollectionByCRName(string colorRampName, int breaksNumber)
        {
            ArrayList lColor = new ArrayList();
            if (Utilities.DesktopUtilities != null)
            {
                IStyleGallery styleGallery = Utilities.DesktopUtilities.GetMxDocumentProperty(Utilities.GetMxDocumentObject(), "StyleGallery") as IStyleGallery;

                IEnumStyleGalleryItem pStyleGalleryItemEnum = styleGallery.get_Items("Color Ramps", "", "");
                pStyleGalleryItemEnum.Reset();
                IStyleGalleryItem pStyleGalleryItem;
                while ((pStyleGalleryItem = pStyleGalleryItemEnum.Next()) != null)
                {
                    if (pStyleGalleryItem.Name == colorRampName)
                    {
                        IColorRamp lColorRamp = pStyleGalleryItem.Item as IColorRamp;

                        // At least two colors are requested. For example, breaksNumber 1 or 0
                        // gives a 2-color ramp, and 5 gives 5 colors.
                        lColorRamp.Size = breaksNumber < 2 ? 2 : breaksNumber;
                        bool ok;
                        lColorRamp.CreateRamp(out ok);
                        if (!ok)
                        {
                            break;
                        }
                        IEnumColors lEnumColors = lColorRamp.Colors;
                        IColor color;
                        while ((color = lEnumColors.Next()) != null)
                        {
                            lColor.Add(color);
                        }
                        break;
                    }
                }
            }
            return lColor;
        }
        
        /// <summary>
        /// Reports whether the renderer already has a value equal to val, compared as an exact,
        /// case-sensitive string. The scan is linear, so calling it once per feature costs time
        /// proportional to the number of distinct values so far.
        /// </summary>
        private static bool RendererContainsValue(IUniqueValueRenderer renderer, string val)
        {
            bool containsVal = false;
            for (int i = 0; i < renderer.ValueCount; i++)
            {
                if (renderer.get_Value(i) == val)
                {
                    containsVal = true;
                    break;
                }
            }
            return containsVal;
        }

        //Creates unique values Symboles drivem by field and make unique color for each polygon-feature 
        public static IFeatureRenderer CreateSymbolsMarketPenetration(IFeatureClass pFC, string fieldName)
        {
            // Uses four decimal places in labels, for example "< 0.1250".
            return CreateSymbolsMarketPenetration(pFC, fieldName, "0.0000");
        }

        //Creates unique values Symboles drivem by field and make unique color for each polygon-feature 
        public static IFeatureRenderer CreateSymbolsMarketPenetration(IFeatureClass pFC, string fieldName, string labelsFormat)
        {
            try
            {
                int nClasses = 5,
                    nNumColors = nClasses + 1;
                IEnumColors colors = CreateColorsMP(nNumColors);
                if (colors == null)
                {
                    return null;
                }
                ITableHistogram pTableHistog = new BasicTableHistogramClass();
                pTableHistog.Table = pFC as ITable;
                pTableHistog.Field = fieldName;

                object pXValues, pYValues;

                IBasicHistogram pBasicHistog = pTableHistog as IBasicHistogram;
                pBasicHistog.GetHistogram(out pXValues, out pYValues);

                NaturalBreaks pNaturalBreaksClassify = new NaturalBreaksClass();

                pNaturalBreaksClassify.Classify(pXValues, pYValues, ref nClasses);
                int lNumBreaks = ((double[])pNaturalBreaksClassify.ClassBreaks).Length;

                IClassBreaksRenderer pClassBreaksRend = new ClassBreaksRendererClass();
                pClassBreaksRend.Field = fieldName;

                pClassBreaksRend.BreakCount = lNumBreaks - 1;
                pClassBreaksRend.MinimumBreak = ((double[])pNaturalBreaksClassify.ClassBreaks)[0];

                int j;
                for (j = 0; j < lNumBreaks - 1; j++)
                {
                    pClassBreaksRend.set_Break(j, ((double[])pNaturalBreaksClassify.ClassBreaks)[j + 1]);
                }

                for (j = 0; j < lNumBreaks - 1; j++)
                {
                    ISimpleFillSymbol pSFS = new SimpleFillSymbolClass();
                    pSFS.Color = colors.Next();
                    pClassBreaksRend.set_Symbol(j, pSFS as ISymbol);

                    // Labels follow the same pattern as CreateSymbolsGraduated, using the caller's
                    // format. For example, breaks [0, 0.1, 0.3] with "0.00" give "< 0.10" and
                    // "0.10 - 0.30".
                    if (j == 0)
                    {
                        pClassBreaksRend.set_Label(j, "< " + ((double[])pNaturalBreaksClassify.ClassBreaks)[j + 1].ToString(labelsFormat));
                    }
                    else
                    {
                        pClassBreaksRend.set_Label(j, ((double[])pNaturalBreaksClassify.ClassBreaks)[j].ToString(labelsFormat) + " - " + ((double[])pNaturalBreaksClassify.ClassBreaks)[j + 1].ToString(labelsFormat));
                    }
                }

                IClassBreaksUIProperties classBreakProps = (IClassBreaksUIProperties)pClassBreaksRend;
                // The UI properties record the market penetration ramp name, unlike the graduated
                // method, which records "MyCustomRamp".
                classBreakProps.ColorRamp = "MarketPenetrationRamp";

                for (int nBreakIter = 0; nBreakIter < lNumBreaks - 1; nBreakIter++)
                {
                    classBreakProps.set_LowBreak(nBreakIter, ((double[])pNaturalBreaksClassify.ClassBreaks)[nBreakIter]);
                }
                //' This is the function that will remove classes that have a count of
                //' 0.
                classBreakProps.ShowClassGaps = false;


                return pClassBreaksRend as IFeatureRenderer;
            }
            catch
            {
            }
            return null;
        }

        public static IFeatureRenderer CreateSymbolsStoreSetup()
        {
            // Uses the standard store symbol.
            return CreateSymbolsStoreSetup(null);
        }        
        
        /// <summary>
        /// Creates a simple renderer with a store marker symbol.
        /// </summary>
        /// <param name="sym">The store marker symbol to use for the renderer.
        /// If null is passed then the standard store marker symbol is used.</param>
        public static IFeatureRenderer CreateSymbolsStoreSetup(ISymbol sym)
        {
            ISimpleRenderer pSimpleRend = new SimpleRendererClass();

            if(sym == null)
            {
                // The store symbol comes from Utilities and is cast through object, so a
                // non-ISymbol result becomes null.
                sym = (object)Utilities.CreateStoreSymbol() as ISymbol;
            }
            
            pSimpleRend.Symbol = sym;

            return pSimpleRend as IFeatureRenderer;
        }

        /// <summary>
        /// If the custField does not exist, uses Simple Renderer with the customer symbol; otherwise uses unique value renderer with colors generated by color ramp algorithm
        /// </summary>
        /// <param name="custGFL">custGFL cannot be a store</param>
        public static IFeatureRenderer CreateSymbolsByAssignField(IGeoFeatureLayer custGFL, string custField)
        {
            // Fallback random ramp: saturation 5 to 90, value 30 to 100, hue 30 to 240, the same
            // settings as the rings and Thiessen ramps.
            IColorRamp colorRamp = GetBAColorRamp("CustomersRamp");
    
            if (colorRamp == null )
            {
                IRandomColorRamp randomColorRamp = new RandomColorRampClass();
                randomColorRamp.MinSaturation = 5;
                randomColorRamp.MaxSaturation = 90;
                randomColorRamp.MinValue = 30;
                randomColorRamp.MaxValue = 100;
                randomColorRamp.StartHue = 30;
                randomColorRamp.EndHue = 240;
                randomColorRamp.UseSeed = true;

                colorRamp = randomColorRamp; 
            }

            IMarkerSymbol pSym = CreateCustomerSymbol();
            int fieldIndex = -1;

            try
            {
                // The field is looked up on the display feature class, which reflects joins on the
                // layer; any failure leaves the index at -1 and leads to the simple branch.
                fieldIndex = custGFL.DisplayFeatureClass.Fields.FindField(custField);
            }
            catch
            {                
            }

            IFeatureRenderer renderer = null;

            if (fieldIndex == -1)
            {
                ISimpleRenderer simpleRenderer = new SimpleRendererClass();

                IEnumColors custColors = null;
                // A one-color ramp gives the single customer color for the simple renderer.
                colorRamp.Size = 1;
                bool bOk;
                colorRamp.CreateRamp(out bOk);
                custColors = colorRamp.Colors;
                custColors.Reset();
                pSym.Color = custColors.Next();

                simpleRenderer.Symbol = pSym as ISymbol;
                renderer = simpleRenderer as IFeatureRenderer;
            }
            else
            {
                IUniqueValueRenderer uniRenderer = new UniqueValueRendererClass();
                uniRenderer.FieldCount = 1;
                uniRenderer.set_Field(0, custField);
                uniRenderer.DefaultSymbol = (ISymbol)pSym;
                // Unlike the other unique value renderers here, the default symbol is drawn, so
                // features whose value is missing from the renderer still show with the customer
                // symbol.
                uniRenderer.UseDefaultSymbol = true;

                HashSet<string> values = null;

                // The using block disposes the cursor wrapper once the values have been read, and
                // the wrapper takes charge of releasing the features it returns.
                using (var features = new FeaturesReleasingFeatureCursorWrapper(custGFL.SearchDisplayFeatures, new QueryFilterClass(), true))
                {
                    // Null and DBNull values are collected under the single key "No value". The
                    // HashSet removes duplicates, and its enumeration order sets the order in
                    // which colors are assigned.
                    values = new HashSet<string>(from feat in features let value = feat.get_Value(fieldIndex) select (value == null || value is DBNull ? "No value" : value.ToString()));

                    foreach (string val in values)
                    {
                        // Each value gets its own marker symbol so that coloring one value below
                        // leaves the others unchanged.
                        IMarkerSymbol markerSymbol = CreateCustomerSymbol();
                        uniRenderer.AddValue(val, custField, markerSymbol as ISymbol);
                        uniRenderer.set_Label(val, val);
                        uniRenderer.set_Symbol(val, markerSymbol as ISymbol);
                    }
                }

                IEnumColors colorsEnum = null;
                // With no values the ramp is not built, colorsEnum stays null, and the loop below
                // does not run.
                if (uniRenderer.ValueCount != 0)
                {
                    colorRamp.Size = uniRenderer.ValueCount;
                    bool bOk;
                    colorRamp.CreateRamp(out bOk);

                    colorsEnum = colorRamp.Colors;
                    colorsEnum.Reset();
                }

                for (int i = 0; i < uniRenderer.ValueCount; i++)
                {
                    string val = uniRenderer.get_Value(i);

                    if (val != "")
                    {
                        val = uniRenderer.get_Value(i);
                        IMarkerSymbol s = uniRenderer.get_Symbol(val) as IMarkerSymbol;
                        s.Color = colorsEnum.Next();

                        uniRenderer.set_Symbol(val, s as ISymbol);
                    }
                }

                uniRenderer.ColorScheme = "Custom";
                uniRenderer.set_FieldType(0, true);
                // The property page is set only in the unique value branch; the simple branch
                // leaves the layer's page setting as it was.
                SetRendererPropertyPageClassID(custGFL, s_uniqueValuePropertyPageClassUID);
                
                custGFL.DisplayField = custField;
                renderer = uniRenderer as IFeatureRenderer;
            }            

            // Both branches assign the new renderer to the layer as well as returning it.
            custGFL.Renderer = renderer;
            return renderer;
        }

        private static IMarkerSymbol CreateCustomerSymbol()
        {
            // Returns the gallery's "CustomerSymbol" if present, else a 4-point circle marker; it
            // is called once per value, so every value gets a separate symbol.
            IMarkerSymbol pSym = GetBASymbol("CustomerSymbol",
                                         "Marker Symbols") as IMarkerSymbol;

            if (pSym == null)
            {
                ISimpleMarkerSymbol sms = new SimpleMarkerSymbolClass();
                sms.Style = esriSimpleMarkerStyle.esriSMSCircle;
                sms.Size = 4.0;
                pSym = sms as IMarkerSymbol;
            }

            return pSym;
        }

        /// <summary>
        /// Builds, without assigning to a layer, a simple renderer for the active study area: the
        /// gallery symbol if present, else a hollow fill with a 4-wide black outline.
        /// </summary>
        public static IFeatureRenderer CreateSymbolsActiveStudyArea()
        {               
            // For simple renderer
            ISimpleRenderer pSimpleRend = new SimpleRendererClass();

            IFillSymbol fillSymbol = GetBASymbol("ActiveStudyAreaSymbol", 
                                                 "Fill Symbols") as IFillSymbol;

            if (fillSymbol == null)
            {
                ISimpleFillSymbol pSym = new SimpleFillSymbolClass();

                ISimpleLineSymbol line = new SimpleLineSymbolClass();
                line.Width = 4.0;
                line.Color = GetRGBColor(0, 0, 0);

                pSym.Outline = line as ILineSymbol;
                pSym.Style = esriSimpleFillStyle.esriSFSHollow;

                fillSymbol = pSym as IFillSymbol;
            }

            pSimpleRend.Symbol = fillSymbol as ISymbol;

            return pSimpleRend as IFeatureRenderer;
        }

        /// <summary>
        /// Builds, without assigning to a layer, a unique value renderer with one color per
        /// distinct value of the field at index. It returns null when index is -1 or past the last
        /// field.
        /// </summary>
        public static IFeatureRenderer GetFindSimilarRenderer(IGeoFeatureLayer gfLayer, int index, int featCount)
        {
            IFeatureClass pFC = gfLayer.FeatureClass;

            if (index == -1 || index >= pFC.Fields.FieldCount)
            {
                return null;
            }

            IUniqueValueRenderer uniRenderer = new UniqueValueRendererClass();

            ISimpleFillSymbol simFillSym = new SimpleFillSymbolClass();
            simFillSym.Style = esriSimpleFillStyle.esriSFSSolid;
            simFillSym.Outline.Width = 1;

            uniRenderer.FieldCount = 1;
            uniRenderer.set_Field(0, pFC.Fields.get_Field(index).Name);
            uniRenderer.DefaultSymbol = (ISymbol)simFillSym;
            uniRenderer.UseDefaultSymbol = false;
            uniRenderer.DefaultLabel = "";

            {
                IFeature lpFeature;
                IFeatureCursor lpFeatureCursor;
                QueryFilter lpQFilter;

                lpQFilter = new QueryFilterClass();
                // SubFields limits the query to the one field being read, and a recycling cursor
                // is enough because only that value is taken from each feature.
                lpQFilter.SubFields = pFC.Fields.get_Field(index).Name;

                lpFeatureCursor = pFC.Search(lpQFilter, true);
                HashSet<object> dictionary = new HashSet<object>();

                while ((lpFeature = lpFeatureCursor.NextFeature()) != null)
                {
                    // Distinct raw values are collected as objects, so numeric values stay numeric
                    // for sorting; a DBNull value counts as one entry.
                    dictionary.Add(lpFeature.get_Value(index));
                }

                // The cursor is fully released right after the values are read, before any gallery
                // lookups begin.
                if (Marshal.IsComObject(lpFeatureCursor)) Marshal.FinalReleaseComObject(lpFeatureCursor);
                lpFeatureCursor = null;

                // The ramp size comes from the caller's featCount, not from the number of distinct
                // values found.
                IEnumColors pEnumCol = CreateColorsFS(featCount);
                pEnumCol.Reset();

                // Values are sorted with the default comparer, so colors follow ascending value
                // order. For example, values 3, 1 and 2 take the first, second and third ramp
                // colors as 1, 2 and 3.
                foreach (object value in dictionary.OrderBy(e => { return e; }))
                {
                    IFillSymbol sym = GetBASymbol("FindSimilarSymbol",
                                         "Fill Symbols") as IFillSymbol;

                    if (sym == null)
                    {
                        ISimpleFillSymbol ss = new SimpleFillSymbolClass();
                        ISimpleLineSymbol ols = ss.Outline as ISimpleLineSymbol;
                        ols.Width = 1;
                        ss.Outline = ols;
                        sym = ss;
                    }

                    sym.Color = pEnumCol.Next();
                    // The renderer key is the value's string form, which must match how the
                    // renderer formats that field's values when it draws features.
                    uniRenderer.AddValue(value.ToString(), "", sym as ISymbol);
                }
            }

            uniRenderer.ColorScheme = "Custom";
            uniRenderer.set_FieldType(0, true);

            return uniRenderer as IFeatureRenderer;
        }

        /// <summary>
        /// Returns colors from "FindSimilarRamp", or from an HSV ramp from (255,63,0) to
        /// (255,255,0) when the gallery has no such ramp.
        /// </summary>
        public static IEnumColors CreateColorsFS(int numColors)
        {
            IColorRamp colorRamp = GetBAColorRamp("FindSimilarRamp");

            if (colorRamp == null)
            {
                colorRamp = new AlgorithmicColorRampClass();
                IAlgorithmicColorRamp algColors = (IAlgorithmicColorRamp)colorRamp;
                algColors.Algorithm = esriColorRampAlgorithm.esriHSVAlgorithm;

                IRgbColor startRGB = new RgbColorClass();
                startRGB.Red = 255;
                startRGB.Green = 63;
                startRGB.Blue = 0;
                algColors.FromColor = startRGB;

                IRgbColor endRGB = new RgbColorClass();
                endRGB.Red = 255;
                endRGB.Green = 255;
                endRGB.Blue = 0;
                algColors.ToColor = endRGB;
            }
            // At least two colors are requested. For example, numColors 1 still builds a 2-color
            // ramp and returns its enumeration.
            if (numColors < 2)
            {
                colorRamp.Size = 2;
            }
            else
            {
                colorRamp.Size = numColors;
            }

            bool bOk = true;
            colorRamp.CreateRamp(out bOk);
            return colorRamp.Colors;
        }
    }
}
