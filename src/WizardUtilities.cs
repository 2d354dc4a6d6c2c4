using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BDSLib;
using BAInterfaces;
using dalraRa.BAInterfaces;

using ESRI.ArcGIS.Geodatabase;
using System.Globalization;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.DataSourcesGDB;
using ESRI.ArcGIS.esriSystem;

namespace dalraRa.Common
{
    /// <summary>
    /// This class contains methods and structures commonly used by all the wizards.
    /// </summary>
    public sealed class WizardUtilities
    {
        /// <summary>
        /// FlatStyle.System lets the operating system draw group boxes in the current visual theme.
        /// </summary>
        public const FlatStyle GROUP_BOXES_FLAT_STYLE = FlatStyle.System;

        private WizardUtilities()
        {
        }

        private static string baMessageBoxTitle_;
        public static string BAMessageBoxTitle
        {
            get
            {
                // Read once from resources and cached, so later culture changes do not affect the
                // title.
                if (baMessageBoxTitle_ == null)
                {
                    baMessageBoxTitle_ = res.localization.IDS_BA_MESSAGE_BOX_TITLE;
                }
                return baMessageBoxTitle_;
            }
        }

        /// <summary>
        /// Minus one marks "not yet measured"; real DPI values are always positive.
        /// </summary>
        private static float dpiX = -1;
        public static float DpiX
        {
            get
            {
                if (dpiX < 0)
                {
                    // A null window handle gives a Graphics for the whole screen, so this is the
                    // screen DPI and not a form's.
                    using (System.Drawing.Graphics dc = System.Drawing.Graphics.FromHwnd(IntPtr.Zero))
                    {
                        dpiX = dc.DpiX;
                    }
                }
                return dpiX;
            }
        }

        private static float dpiY = -1;
        public static float DpiY
        {
            get
            {
                if (dpiY < 0)
                {
                    using (System.Drawing.Graphics dc = System.Drawing.Graphics.FromHwnd(IntPtr.Zero))
                    {
                        dpiY = dc.DpiY;
                    }
                }
                return dpiY;
            }
        }

        /// <summary>
        /// Assigns the 'flat style' property to all group boxes in a control
        /// </summary>
        /// <param name="control">Outermost control in the control hierarchy</param>
        public static void SetGroupBoxStyleForControl(Control control) 
        {
            SetGroupBoxStyleForControl(control, WizardUtilities.GROUP_BOXES_FLAT_STYLE);
        }

        /// <summary>
        /// Assigns the 'flat style' property to all group boxes in a control
        /// </summary>
        /// <param name="control">Outermost control in the control hierarchy</param>
        public static void SetGroupBoxStyleForControl(Control control, FlatStyle style)
        {
            // Null is ignored so the recursion can pass any child without checking first.
            if (control == null)
            {
                return;
            }
            if (control is GroupBox)
            {
                (control as GroupBox).FlatStyle = style;
            }
            // Visits the whole control tree depth first, so nested group boxes are styled too.
            for (int i = 0; i < control.Controls.Count; i++)
            {
                SetGroupBoxStyleForControl(control.Controls[i], style);
            }
        }

        /// <summary>
        /// Sets the distance units used by a particular wizard page.
        /// </summary>
        /// <param name="wizardProp">The IPropertySet of the wizard, used to set the properties.</param>
        /// <param name="pageName">The name of the page for which we set the distance units.</param>
        /// <param name="units">The units to set.</param>
        public static void SetDistanceUnits(IPropertySet wizardProp, string pageName, esriUnits units)
        {
            if (wizardProp != null)
            {
                // Stored as the invariant-culture integer of the enum under
                // "<page>.DistanceUnits", for example "Page1.DistanceUnits".
                wizardProp.SetProperty(pageName + ".DistanceUnits", ((int)units).ToString(CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Gets the distance units for a wizard page.
        /// </summary>
        /// <param name="wizardProp">The wizard's propertyset containing the Distance Units property for each page.</param>
        /// <param name="resultProp">If the wizardProp is not set, we retrieve the distance units from the result's propertyset if available.</param>
        /// <param name="PageName">The current wizard page for which we need to work out the distance units.</param>
        /// <returns>The results of the wizardProp distance units propertyset or the default distance units for the current map.</returns>
        public static esriUnits GetDistanceUnits(IPropertySet wizardProp, IPropertySet resultProp, string PageName)
        {
            // Falls back in order: the page setting, the result's "MeasureUnits", then the default
            // units; any failure, including a null property set, moves to the next.
            esriUnits dUnits = esriUnits.esriMiles;
            try
            {
                string units = wizardProp.GetProperty(PageName + ".DistanceUnits").ToString();
                dUnits = (esriUnits)Int32.Parse(units);
            }
            catch
            {
                try
                {
                    string units = resultProp.GetProperty("MeasureUnits").ToString();
                    dUnits = (esriUnits)Int32.Parse(units);
                }
                catch
                {
                    dUnits = GetDefaultUnits();
                }
            }

            return dUnits;
        }

        /// <summary>
        /// Gets the current active data collection's default distance units.
        /// </summary>
        public static esriUnits GetDefaultUnits()
        {
            // Miles are returned when neither property set can be read or parsed.
            esriUnits dUnits = esriUnits.esriMiles;
            try
            {
                // The open dataset's units win over the global setting whenever a dataset is
                // available.
                if (DatasetUtilities.IsDatasetAvailable)
                {
                    IBA9PropertySet props = BAPropertiesUtilities.GetCurrentDatasetProperties();
                    dUnits = (esriUnits)Int32.Parse(props.GetProperty("Distance Units").ToString());
                }
                else
                {
                    IBA9PropertySet props = BAPropertiesUtilities.GetBAGlobalProperties();
                    dUnits = (esriUnits)Int32.Parse(props.GetProperty("Distance Units").ToString());
                }
            }
            catch { }
            return dUnits;
        }

        

        /// <summary>
        /// Returns true if the 'Attach store information to trade areas' tool option is enabled,
        /// False otherwise.
        /// </summary>
        /// <returns></returns>
        public static bool AttachStoreAttributes()
        {
            IBA9PropertySet basettings = BAPropertiesUtilities.GetBAGlobalProperties();
            // Only the exact string "false" turns the option off; a missing or non-string value
            // counts as enabled.
            return (basettings.GetProperty("AttachStoreAttributesToTradeAreas") as string == "false") ? false : true;
        }

        #region SiblingControls
        /// <summary>
        /// Despite the name, this collects all descendants, not siblings; a null type matches every
        /// control. Errors are swallowed, so the list may be partial.
        /// </summary>
        public static void CollectSiblingControls(Control control, Type typeOfControls, List<Control> siblingControls )
        {
            try
            {
                foreach ( Control c in control.Controls )
                {
                    if ( typeOfControls == null || typeOfControls.IsInstanceOfType(c) )
                    {
                        siblingControls.Add(c);
                    } 
                    // Recurses into every child, matching or not, so matches inside non-matching
                    // containers are found.
                    CollectSiblingControls(c, typeOfControls, siblingControls);
                }
            } 
            catch { }
        }

        public static List<Control> GetSiblingControls(Control control, Type typeOfControls)
        {
            List<Control> siblingControls = new List<Control>();
            CollectSiblingControls(control, typeOfControls, siblingControls);

            return siblingControls;
        }

        /// <summary>
        /// The filter already used typeof(T), so every cast here succeeds.
        /// </summary>
        public static List<T> GetSiblingControlsOfType<T>(Control control) where T : Control
        {
            List<T> siblingControls = new List<T>();
            List<Control> lc = GetSiblingControls(control, typeof(T));
            foreach ( Control c in lc )
                siblingControls.Add(c as T);

            return siblingControls;
        }

        public static T FindParentControlOfType<T>(Control control) where T : Control
        {
            if (control == null)
                return null;
                        
            // Starts at the parent, so the control itself is never returned even if it is a T.
            for (Control c = control.Parent; c != null; c = c.Parent )
            {
                if (c is T)
                    return (T)c;
            }
            return null;
        } 
        #endregion

        /// <summary>
        /// Cached after the first read, like the other localized strings.
        /// </summary>
        private static string noneStringLowercased_;
        public static string NoneStringLowercased
        {
            get
            {
                if (noneStringLowercased_ == null)
                {
                    noneStringLowercased_ = RMW.GetStr("IDS_NONE_STRING_LOWERCASED", typeof(WizardUtilities));
                }
                return noneStringLowercased_;
            }
        }

        private static string noneStringCapitalized_;
        public static string NoneStringCapitalized
        {
            get
            {
                if (noneStringCapitalized_ == null)
                {
                    noneStringCapitalized_ = res.localization.IDS_NONE_STRING_CAPITALIZAED;
                }
                return noneStringCapitalized_;
            }
        }

    }    
}
