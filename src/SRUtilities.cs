using System;
using System.Globalization;
using ESRI.ArcGIS.Geometry;
using BACommonInterfacesLib;
using System.Runtime.InteropServices;

namespace dalraRa.Common
{
    [ComVisibleAttribute(false)]
    public abstract class SRUtilities
    {
        private const double SECOND_PARALLEL_OFFSET = 0.000001;

        #region public methods
        /// <summary>
        /// Projection is needed when the factory codes differ, or when the definitions differ under
        /// one code, as two custom systems built from the same code about different areas do.
        /// </summary>
        public static bool NeedToProject(ISpatialReference srSource, ISpatialReference srTarget)
        {
            if ((srSource == null) || (srTarget == null))
                throw new BAException("Invalid arguments");

            bool bResult = false;

            if (srSource.FactoryCode != srTarget.FactoryCode || !((ICompareCoordinateSystems)srSource).IsEqualNoVCS(srTarget))
                bResult = true;

            return bResult;
        }

        /// <summary>
        /// A geometry without a spatial reference is assigned the target as-is, with no
        /// reprojection; null arguments do nothing.
        /// </summary>
        public static void ProjectGeom(IGeometry geom, ISpatialReference sr)
        {
            if ((geom == null) || (sr == null))
                return;

            ISpatialReference spatialReference = geom.SpatialReference;
            if (spatialReference == null)
            {
                geom.SpatialReference = sr;
            }
            else
            {
                if (NeedToProject(spatialReference, sr))
                {
                    geom.Project(sr);
                }
            }
        }

        /// <summary>
        /// Create NAD_1983 spatial reference.
        /// </summary>
        /// <returns></returns>
        public static ISpatialReference CreateNAD1983SR()
        {
            return CreateGeographicCS(esriSRGeoCSType.esriSRGeoCS_NAD1983);
        }

        /// <summary>
        /// Create WGS_1984 spatial reference.
        /// </summary>
        /// <returns></returns>
        public static ISpatialReference CreateWGS84SR()
        {
            return CreateGeographicCS(esriSRGeoCSType.esriSRGeoCS_WGS1984);
        }

        /// <summary>
        /// Creates Authalic spatial reference (AKA sphere).
        /// </summary>
        /// <returns>Authalic spatial reference.</returns>
        public static ISpatialReference CreateAuthalicSR()
        {
            return CreateGeographicCS(esriSRGeoCSType.esriSRGeoCS_Authalic_1965);
        }

        public static ISpatialReference CreateSpatialReference(int wkid)
        {
            ISpatialReferenceFactory2 spatialReferenceFactory = new SpatialReferenceEnvironmentClass();
            return spatialReferenceFactory.CreateSpatialReference(wkid);
        }

        /// <summary>
        /// Create projected coordinate system.
        /// </summary>
        /// <param name="pcsType">Projected coordinate system type.</param>
        /// <returns></returns>
        public static IProjectedCoordinateSystem CreateProjectedCoordinateSystem(int pcsType)
        {
            ISpatialReferenceFactory2 spatialReferenceFactory = new SpatialReferenceEnvironmentClass();
            return spatialReferenceFactory.CreateProjectedCoordinateSystem(pcsType);
        }

        /// <summary>
        /// Create geographic coordinate system, define false origin and units.
        /// </summary>
        /// <param name="gscType"></param>
        /// <returns></returns>
        public static ISpatialReference CreateGeographicCS(esriSRGeoCSType gscType)
        {
            ISpatialReferenceFactory2 spatialReferenceFactory = new SpatialReferenceEnvironmentClass();

            IGeographicCoordinateSystem geographicSystem = spatialReferenceFactory.CreateGeographicCoordinateSystem((int)gscType);

            // Origin -180,-90 keeps all coordinates positive; 10000000 / 10 gives 1,000,000 units
            // per degree, the same as the geographic defaults in ProjectionsTask.
            geographicSystem.SetFalseOriginAndUnits(-180.0, -90.0, (double)10000000 / 10);

            return geographicSystem;
        }



        /// <summary>
        /// Creates equidistant conic coordinate system for the area of the extent. 
        /// The reference meridian and standard parallels will be set to the center of the extent.
        /// </summary>
        /// <param name="extent">Can be either in Geographic or Projected coordinate system.</param>
        /// <returns></returns>
        public static ISpatialReference CreateEquidistantConicCS(IEnvelope extent)
        {
            int nFactoryCode;
            bool bCentered;
            bool bProjected;
            return CreateEquidistantConicCS(extent, out nFactoryCode, out bCentered, out bProjected);
        }

        /// <summary>
        /// Creates equidistant conic coordinate system for the area of the extent. 
        /// The reference meridian and standard parallels will be set to the center of the extent.
        /// </summary>
        /// <param name="extent">Can be either in Geographic or Projected coordinate system.</param>
        /// <param name="prjFactoryCode">Factory code of equidistant conic coordinate system.</param>
        /// <param name="prjCentered">Indicates if the projection is centered (ie. custom or not).</param>
        /// <param name="prjProjectedCoordSystem">Indicates if the projection is for Projected CS (not Geographic).</param>
        /// <returns></returns>
        public static ISpatialReference CreateEquidistantConicCS(IEnvelope extent, out int prjFactoryCode, out bool prjCentered, out bool prjProjectedCoordSystem)
        {
            // These outputs are set before the try, so callers get them even when null is
            // returned.
            prjFactoryCode = 54027;
            prjCentered = true;
            prjProjectedCoordSystem = true;

            try
            {
                ISpatialReferenceFactory spatialReferenceFactory = new SpatialReferenceEnvironmentClass();
                IProjectedCoordinateSystem pPCS = spatialReferenceFactory.CreateProjectedCoordinateSystem(prjFactoryCode);

                // The reference point latitude/longitude should be in geographic coordinates
                IPoint pPtGcs = new PointClass();
                // The centre of the extent is computed in its own units and then projected to the
                // system's geographic CS, so an extent in either geographic or projected units
                // gives degrees.
                pPtGcs.PutCoords((extent.XMax + extent.XMin) / 2, (extent.YMax + extent.YMin) / 2);
                pPtGcs.SpatialReference = extent.SpatialReference;
                pPtGcs.Project(pPCS.GeographicCoordinateSystem);

                //set the values
                pPCS.set_CentralMeridian(true, pPtGcs.X);
                pPCS.StandardParallel1 = pPtGcs.Y;
                // Both standard parallels may not be equal, so the second is nudged by 0.000001
                // degrees toward the equator; for example, a centre at 40 gives 40 and 39.999999.
                if (pPtGcs.Y < 0)
                    pPCS.StandardParallel2 = pPtGcs.Y + SECOND_PARALLEL_OFFSET;
                else
                    pPCS.StandardParallel2 = pPtGcs.Y - SECOND_PARALLEL_OFFSET;

                IProjectedCoordinateSystemEdit pPCSEdit = (IProjectedCoordinateSystemEdit)pPCS;
                object inobj = System.Type.Missing;
                object name = "Business Analyst Projection";
                // Define renames the system; Type.Missing leaves every other parameter as it is.
                pPCSEdit.Define(ref name, ref inobj, ref inobj, ref inobj, ref inobj, ref inobj, ref inobj, ref inobj, ref inobj);

                return (ISpatialReference)pPCS;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Create small scale spatial reference. If the SR for the dataset exists - return it, otherwise - create the default SR
        /// </summary>
        /// <param name="extent">The extent of SR.</param>
        /// <param name="dataset">The dataset whose projection settings are used.</param>
        /// <param name="prjFactoryCode">Factory code of the coordinate system.</param>
        /// <param name="prjCentered">Indicates if the projection is centered (ie. custom or not).</param>
        /// <param name="prjProjectedCoordSystem">Indicates if the projection is for Projected CS (not Geographic).</param>
        /// <returns>Small scale coordinate system.</returns>
        public static ISpatialReference CreateSmallScaleSR(IEnvelope extent, IDSDataset dataset, out int prjFactoryCode, out bool prjCentered, out bool prjProjectedCoordSystem)
        {
            // These are the values reported when the dataset gives no usable small-scale settings:
            // those of the default system created further down.
            prjFactoryCode = 102003;
            prjProjectedCoordSystem = true;
            prjCentered = false;

            try
            {
                ISpatialReference spatialReferenceReturn = null;

                ProjectionsTask projectionsTask = null;
                try
                {
                    // A missing Projections task or a failing lookup leaves projectionsTask null
                    // and falls through to the default system.
                    projectionsTask = new dalraRa.Common.ProjectionsTask((IDSTask)dataset.Tasks.FindTaskByID("Projections"));
                }
                catch
                {
                }

                ISpatialReferenceFactory spatialReferenceFactory = new SpatialReferenceEnvironmentClass();

                if (projectionsTask != null)
                {
                    string projType = projectionsTask.SmallScaleProjectionInfo.Type;
                    int projID = projectionsTask.SmallScaleProjectionInfo.ID;

                    if ((projType != "") && (projID != -1))
                    {
                        if (projType == "Projected")
                        {
                            string projCentral = projectionsTask.SmallScaleProjectionInfo.CentralMeridian;
                            string projStd1 = projectionsTask.SmallScaleProjectionInfo.StandardParallel1;
                            string projStd2 = projectionsTask.SmallScaleProjectionInfo.StandardParallel2;

                            prjFactoryCode = projID;
                            prjProjectedCoordSystem = true;
                            // Centred only when all three parameters are left at "Center" and so
                            // come from the extent.
                            prjCentered = projCentral == "Center" && projStd1 == "Center" && projStd2 == "Center";

                            IProjectedCoordinateSystem projSys = spatialReferenceFactory.CreateProjectedCoordinateSystem(projID);

                            // The reference point latitude/longitude should be in geographic coordinates
                            IPoint pPtGcs = null;
                            // With a null extent pPtGcs stays null, so any parameter left at
                            // "Center" or failing to parse throws in its catch block; the outer
                            // catch then returns null.
                            if (extent != null)
                            {
                                pPtGcs = new PointClass();

                                pPtGcs.PutCoords((extent.XMax + extent.XMin) / 2, (extent.YMax + extent.YMin) / 2);
                                pPtGcs.SpatialReference = extent.SpatialReference;
                                pPtGcs.Project(projSys.GeographicCoordinateSystem);
                            }

                            try
                            {
                                // Throwing here sends "Center" through the same fallback path as
                                // unparsable text.
                                if (projCentral == "Center")
                                    throw new Exception();
                                projSys.set_CentralMeridian(true, double.Parse(projCentral, (IFormatProvider)CultureInfo.InvariantCulture.NumberFormat));
                            }
                            catch
                            {
                                projSys.set_CentralMeridian(true, pPtGcs.X);
                            }
                            try
                            {
                                if (projStd1 == "Center")
                                    throw new Exception();
                                projSys.StandardParallel1 = double.Parse(projStd1, (IFormatProvider)CultureInfo.InvariantCulture.NumberFormat);
                            }
                            catch
                            {
                                projSys.StandardParallel1 = pPtGcs.Y;
                            }
                            try
                            {
                                if (projStd2 == "Center")
                                    throw new Exception();
                                projSys.StandardParallel2 = double.Parse(projStd2, (IFormatProvider)CultureInfo.InvariantCulture.NumberFormat);
                            }
                            catch
                            {
                                // When both parallels come from the extent centre, they are kept
                                // apart by the offset; when the first was given explicitly, the
                                // second falls back to the centre latitude unchanged.
                                if (projStd1 == "Center")
                                {
                                    if (pPtGcs.Y < 0)
                                        projSys.StandardParallel2 = pPtGcs.Y + SECOND_PARALLEL_OFFSET;
                                    else
                                        projSys.StandardParallel2 = pPtGcs.Y - SECOND_PARALLEL_OFFSET;

                                }
                                else
                                {
                                    projSys.StandardParallel2 = pPtGcs.Y;
                                }
                            }
                            spatialReferenceReturn = (ISpatialReference)projSys;
                        }
                        else if (projType == "Geographic")
                        {
                            spatialReferenceReturn = spatialReferenceFactory.CreateGeographicCoordinateSystem(projID);
                            prjFactoryCode = projID;
                            prjProjectedCoordSystem = false;
                            prjCentered = false;
                        }

                        // Neither "Projected" nor "Geographic" leaves this null and falls back to
                        // the default below.
                        if (spatialReferenceReturn != null)
                        {
                            // Undocumented - this defines the units of measure for the geodatabase.						
                            DBUtilities.WorkspaceType workspaceType = DBUtilities.GetCurrentWorkspaceType();
                            // False origin and units from the dataset apply only to personal and
                            // file geodatabases; other workspace types keep the factory settings.
                            if (workspaceType == DBUtilities.WorkspaceType.PersonalGeodatabase ||
                                workspaceType == DBUtilities.WorkspaceType.FileBasedGeodatabase)
                            {
                                spatialReferenceReturn.SetFalseOriginAndUnits(projectionsTask.SmallScaleProjectionInfo.FalseX, projectionsTask.SmallScaleProjectionInfo.FalseY, projectionsTask.SmallScaleProjectionInfo.ScaleFactor);
                            }
                        }
                    }
                }

                //Default:
                if (spatialReferenceReturn == null)
                {
                    //use a default SR
                    IProjectedCoordinateSystem sReferenceReturn = spatialReferenceFactory.CreateProjectedCoordinateSystem(102003);
                    spatialReferenceReturn = (ISpatialReference)sReferenceReturn;
                }

                // The Define call differs by kind; IGeographicCoordinateSystemEdit.Define takes
                // one argument fewer.
                if (spatialReferenceReturn is IProjectedCoordinateSystem)
                {
                    IProjectedCoordinateSystemEdit pPCSEdit = (IProjectedCoordinateSystemEdit)spatialReferenceReturn;
                    object inobj = System.Type.Missing;
                    object name = "Business Analyst Projection";
                    pPCSEdit.Define(ref name, ref inobj, ref inobj, ref inobj, ref inobj, ref inobj, ref inobj, ref inobj, ref inobj);
                }
                else if (spatialReferenceReturn is IGeographicCoordinateSystem)
                {
                    IGeographicCoordinateSystemEdit geogCoordSys = (IGeographicCoordinateSystemEdit)spatialReferenceReturn;
                    object inobj = System.Type.Missing;
                    object name = "Business Analyst Projection";
                    geogCoordSys.Define(ref name, ref inobj, ref inobj, ref inobj, ref inobj, ref inobj, ref inobj, ref inobj);
                }

                return spatialReferenceReturn;
            }
            catch
            {
                return null;
            }
        }

		/// <summary>
		/// Create default spatial reference.
		/// </summary>
		/// <returns>Coordinate system.</returns>
		public static ISpatialReference CreateDefaultSR()
		{
			// read from the dataset definition file
			return CreateDefaultSR(DatasetUtilities.CurrentDataset);
		}

		/// <summary>
		/// Create default spatial reference from the dataset definition file, or NAD_1983 if it is not defined.
		/// </summary>
		/// <returns></returns>
		public static ISpatialReference CreateDefaultSR(IDSDataset dataset)
		{
			ISpatialReference spatialReference = null;

			// read from the dataset definition file
			if (dataset != null)
			{
				// Unlike CreateSmallScaleSR, an exception here is not caught, so a failing task
				// lookup propagates to the caller.
				ProjectionsTask projectionsTask = new ProjectionsTask((IDSTask)dataset.Tasks.FindTaskByID("Projections"));

				string projType = projectionsTask.DefaultProjectionInfo.Type;
				int projID = projectionsTask.DefaultProjectionInfo.ID;

				if ((projType != "") && (projID != -1))
				{
					// take default SR from the dataset definition file
					ProjectionsTask.ProjectionInfo dsDefaultProjInfo = projectionsTask.DefaultProjectionInfo;

					// create SR
					ISpatialReferenceFactory spatialReferenceFactory = new SpatialReferenceEnvironmentClass();

					try
					{
						if (projType == "Projected")
						{
							NumberFormatInfo numberFormat = CultureInfo.InvariantCulture.NumberFormat;
							spatialReference = spatialReferenceFactory.CreateProjectedCoordinateSystem(projID);
							IProjectedCoordinateSystem projSys = spatialReference as IProjectedCoordinateSystem;

							// If any of the three values fails to parse, including the "Center"
							// default, none are applied and the factory values stay, even for
							// values that parsed.
							try
							{
								double dCentral = double.Parse(dsDefaultProjInfo.CentralMeridian, (IFormatProvider)numberFormat);
								double dStand1 = double.Parse(dsDefaultProjInfo.StandardParallel1, (IFormatProvider)numberFormat);
								double dStand2 = double.Parse(dsDefaultProjInfo.StandardParallel2, (IFormatProvider)numberFormat);

								projSys.set_CentralMeridian(true, dCentral);
								projSys.StandardParallel1 = dStand1;
								projSys.StandardParallel2 = dStand2;
							}
							catch
							{}
						}
						else if (projType == "Geographic")
						{
							spatialReference = spatialReferenceFactory.CreateGeographicCoordinateSystem(projID);
						}
					}
					catch
					{
						spatialReference = null;
					}

					if (spatialReference != null)
					{
						// Undocumented - this defines the units of measure for the geodatabase.
						spatialReference.SetFalseOriginAndUnits(dsDefaultProjInfo.FalseX, dsDefaultProjInfo.FalseY, dsDefaultProjInfo.ScaleFactor);
					}
				}
			}

			// if not defined create default NAD_1983
			if (spatialReference == null)
			{
				// Reached for a null dataset, missing type or ID, an unknown type, or a failed
				// creation.
				spatialReference = CreateNAD1983SR();
			}

			return spatialReference;
		}
        #endregion public methods
    }
}
