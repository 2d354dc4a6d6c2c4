using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;

using BAInterfaces;
using dalraRa.BAInterfaces;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.DataSourcesFile;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geoprocessing;
using BACommonInterfacesLib;

namespace dalraRa.Common
{

	/// <summary>
	/// base class for GPFunctions
	/// </summary>
	public abstract partial class BaseGPFunction : IGPFunction
	{
		/// <summary>
		/// Get repository folder from the global properties (or the default one)
		/// </summary>
		/// <returns></returns>
		protected string GetRepositoryFolder()
		{
			IBA9PropertySet globalProperties = BAPropertiesUtilities.GetBAGlobalProperties();
			string repositoryFolder = globalProperties.GetProperty("RepositoryFolder") as string;
			// A missing or empty property falls back to the fixed default folder.
			if (repositoryFolder == null || repositoryFolder == "")
			{
				repositoryFolder = "C:\\My Output Data";
			}
			return repositoryFolder;
		}

		/// <summary>
		/// Output fields of the tool (none by default)
		/// </summary>
		/// <returns></returns>
		protected virtual IFields GetOutputFields()
		{
			return null;
		}

		/// <summary>
		/// Given a direct-read table, return a new empty output table.
		/// </summary>
		/// <param name="input"></param>
		/// <returns></returns>
		public virtual IFields GetOutputFields(object input)
		{
			// Both field lists are reset first so a call without attribute transfer does not keep
			// the mapping from an earlier call.
			m_fieldMap.NativeFields = null;
			m_fieldMap.ForeignFields = null;

			IFields outputFields = GetOutputFields();
			if (outputFields == null)
				outputFields = new FieldsClass();

			//if analysisAttributes are required then transfer fields from input
			if (input != null && m_attachStoreAttributes)
			{
				IFieldsEdit pOutputFieldsEdit = outputFields as IFieldsEdit;
				IFields inputFields = null;
				if (input is IDETable)
				{
					inputFields = ((IDETable)input).Fields;
				}
				else
				{
					// Any input that is neither a direct-read table nor a feature class yields a
					// null reference here.
					inputFields = (input as IFeatureClass).Fields;
				}

				// Snapshots of the tool's own fields and the input fields are taken before the
				// input fields are appended, so the field map can later tell native fields from
				// carried-over ones.
				m_fieldMap.NativeFields = Utilities.Clone(outputFields) as IFields;
				m_fieldMap.ForeignFields = Utilities.Clone(inputFields) as IFields;

				for (int i = 0; i < inputFields.FieldCount; i++)
				{
					IField inField = inputFields.get_Field(i);
					//do not allow geometry fields
					if (inField.Type == esriFieldType.esriFieldTypeGeometry ||
						inField.Type == esriFieldType.esriFieldTypeOID ||
						//ignore undeditable fields
						inField.Editable == false)
					{
						continue;
					}

					IField outField = (IField)Utilities.Clone(inField);
					pOutputFieldsEdit.AddField(outField);
				}
			}

			return outputFields;
		}

		/// <summary>
		/// Create empty output feature class based on another feature class fields
		/// </summary>
		/// <param name="inFeatureClass"></param>
		/// <returns></returns>
		protected virtual IFeatureClass CreateOutputFeatureClass(IFeatureClass inFeatureClass)
		{
			return CreateOutputFeatureClass(GetOutputFields(inFeatureClass));
		}

		/// <summary>
		/// Create empty output feature class based on the output fields
		/// </summary>
		/// <returns></returns>
		protected virtual IFeatureClass CreateOutputFeatureClass()
		{
			return CreateOutputFeatureClass((IFields)null);
		}

		/// <summary>
		/// Create empty output feature class based on specified fields
		/// </summary>
		/// <param name="origFields"></param>
		/// <returns></returns>
		protected virtual IFeatureClass CreateOutputFeatureClass(IFields origFields)
		{
			// A null argument falls back to the tool's declared fields; if those are also null, no
			// feature class is created and null is returned.
			if (origFields == null)
				origFields = GetOutputFields();

			if (origFields != null)
			{

				{
					IDataElement outputDE = null;
					try
					{
						// Any existing output is removed before creation; failures are only
						// traced, so creation still runs and may fail if the name is still taken.
						outputDE = m_paramsSupport.UnpackDataElement(OUT_FEATURE_CLASS);
						DeleteOutput(outputDE);
					}
					catch (Exception e)
					{
						Logger.Trace(e.ToString());
					}
				}


				//create output workspace and featureclass
				IWorkspace outputWorkspace = CreateWorkspace(m_workspacePath, m_wsType);
				IFeatureWorkspace fWs = outputWorkspace as IFeatureWorkspace;

				IFields validatedFields;
				IFeatureClass resultFeatureClass = DBUtilities.CreateFeatureClass(fWs, m_FCName, origFields, out validatedFields);
				// The new feature class is recorded as an output item so it can be cleaned up with
				// the other outputs.
				AddOutputItem(resultFeatureClass);

				// Load-only mode is turned on right after creation and the class is remembered so
				// the mode can later be switched off.
				PutToLoadOnlyMode(resultFeatureClass);

				// The field map is parsed against the validated fields because validation may
				// rename fields, and TransferFeatureAttributes looks up output indexes by the
				// original input names.
				m_fieldMap.Parse(resultFeatureClass, origFields, validatedFields);

				return resultFeatureClass;
			}

			return null;
		}

		/// <summary>
		/// Iterate all fields and attributes of given input feature and transfer them to output feature buffer
		/// </summary>
		/// <param name="inFeature"></param>
		/// <param name="outFeatureBuffer"></param>
		protected void TransferFeatureAttributes(IFeature inFeature, IFeatureBuffer outFeatureBuffer)
		{
			IFields inFields = inFeature.Fields;
			for (int i = 0; i < inFields.FieldCount; i++)
			{
				IField inField = inFields.get_Field(i);
				//do not allow geometry fields
				if (inField.Type == esriFieldType.esriFieldTypeGeometry ||
					inField.Type == esriFieldType.esriFieldTypeOID ||
					//ignore undeditable fields
					inField.Editable == false)
				{
					continue;
				}

				string name = inField.Name;
				// Fields with no mapped output column return -1 and are skipped.
				int outputFieldIndex = m_fieldMap.OrigName2FixedIndex(name, false);
				if (outputFieldIndex != -1)
				{
					try
					{
						// A value whose type the output field cannot take is dropped silently and
						// the field keeps its default.
						outFeatureBuffer.set_Value(outputFieldIndex, inFeature.get_Value(i));
					}
					catch
					{
					} //ignore errors from invalid data types
				}
			}
		}

		/// <summary>
		/// Create workspace using given parameters
		/// </summary>
		/// <param name="workspacePath"></param>
		/// <param name="wsType"></param>
		/// <returns></returns>
		protected IWorkspace CreateWorkspace(string workspacePath, DBUtilities.WorkspaceType wsType)
		{
			bool workspaceCreated;
			IWorkspace workspace = DBUtilities.CreateWorkspace(workspacePath, wsType, out workspaceCreated);
			// Only a workspace made by this call is recorded as an output, so an existing
			// workspace is never listed for cleanup.
			if (workspaceCreated)
			{
				AddOutputItem(workspace);
			}
			return workspace;
		}

		protected IFeatureClassName GetFeatureClassNameObject(string paramName, out string layerPath)
		{
			IGPValue gpValue = m_paramsSupport.UnpackGPValue(paramName);
			layerPath = "";
			// An empty parameter value yields null and leaves layerPath as an empty string.
			if (!gpValue.IsEmpty())
			{
				DBUtilities.WorkspaceType possibleOutputWSType = DBUtilities.WorkspaceType.FileBasedGeodatabase;
				string workspacePath = "";
				string outputFCname1 = "";
				GPFunctionUtilities.ParseOutputDEFeatureClass(gpValue, m_paramsSupport.EnvManager, ref possibleOutputWSType, ref workspacePath, ref outputFCname1, ref layerPath);

				IWorkspace ws = CreateWorkspace(workspacePath, possibleOutputWSType);
				return GetFeatureClassNameObject(ws, outputFCname1);
			}
			return null;
		}

		protected IFeatureClassName GetFeatureClassNameObject(IWorkspace ws, string fcName)
		{
			IFeatureClassName fcName1 = new FeatureClassNameClass() as IFeatureClassName;
			IDatasetName fcDsName1 = fcName1 as IDatasetName;
			fcDsName1.Name = fcName;
			fcDsName1.WorkspaceName = ((IDataset)ws).FullName as IWorkspaceName;
			return fcName1;
		}

		protected void AddOutputItem(object item)
		{
			// For output parameters the analysis layer is recorded in place of the parameter
			// object; if reading it throws or it is null, nothing is recorded.
			if (item is IOutputParameters)
			{
				IFeatureLayer analysisFL = null;
				try
				{
					analysisFL = (item as IOutputParameters).AnalysisFL;
				}
				catch { }

				if (analysisFL != null)
				{
					AddOutputItem(analysisFL);
					return;
				}
			}
			else if (item is IFeatureLayer)
			{
				// A feature layer records its feature class first and then the layer itself, so
				// both appear in the output list.
				IFeatureClass fc = (item as IFeatureLayer).FeatureClass;
				if (fc != null)
				{
					AddOutputItem(fc);
				}
				m_outputItems.Add(item);
				return;
			}
			else if (item != null)
			{
				m_outputItems.Add(item);
			}
		}

		private void DeleteUncommonOutput()
		{
			// Metadata files are gathered into a separate list because m_outputItems cannot be
			// changed while it is being enumerated.
			List<object> additionalItems = new List<object>();
			foreach (object obj in m_outputItems)
			{
				if (obj is string)
				{
					string s = (string)obj;

					string directory = String.Empty;

					if (File.Exists(s))
					{
						directory = Path.GetDirectoryName(s);
					}

					if (Directory.Exists(s))
					{
						directory = s;
					}

					if (directory != String.Empty)
					{
						// Each file or folder output also implies a metadata.xml in its folder;
						// duplicates are skipped.
						string meta = Path.Combine(directory, "metadata.xml");
						if (!m_outputItems.Contains(meta) && !additionalItems.Contains(meta))
						{
							additionalItems.Add(meta);
						}
					}
				}
			}
			m_outputItems.AddRange(additionalItems);

			// Files are deleted before folders so the emptiness check below can succeed; a file
			// that cannot be deleted is skipped silently.
			foreach (object obj in m_outputItems)
			{
				if (obj is string)
				{
					string s = (string)obj;
					if (File.Exists(s))
					{
						try
						{
							File.Delete(s);
						}
						catch
						{

						}
					}
				}
			}

			foreach (object obj in m_outputItems)
			{
				if (obj is string)
				{
					string s = (string)obj;
					// Only folders with no files left are removed; a folder still holding a file
					// is kept.
					if (Directory.Exists(s) && Directory.GetFiles(s).Length == 0)
					{
						Directory.Delete(s, true);
					}
				}
			}
		}

		//Try to delete the dataset specified in the input IDataElement, if overwriting is
		//allowed. If the dataset is a featureclass, check that it doesn't have any selected
		//features.
		protected void DeleteOutput(IDataElement outputDE)
		{
			bool outputDeleted = true;
			if (outputDE != null)
			{
				IGPValue outputGPValue = outputDE as IGPValue;
				bool outputExists = m_ipGPUtilities.Exists(outputGPValue);
				IDataset outputDataset = null;
				bool editing = false;
				// When the GP utilities do not see the output, the catalog path is opened directly
				// to find data that still exists under that name.
				if (!outputExists)
				{
					//The GPVAlue table/featureclass either doesn't exist or is an unsaved memory dataset
					//Try to open a Table/Featureclass from the IDataElement CatalogPath, to see if it exists
					//elsewhere.

					string outputName = outputDE.CatalogPath;
					IName outputTableName = null;
					try
					{
						outputTableName = m_ipGPUtilities.CreateTableName(outputName);
					}
					catch { }
					if (outputTableName != null)
					{
						object dataObject = null;
						try
						{
							dataObject = outputTableName.Open();
						}
						catch { }
						if (dataObject != null)
						{
							// This throws if a dataset with the same file name, compared
							// case-insensitively, already exists in the target workspace or in any
							// of its feature datasets.
							CheckFileExistenceInWorkspace(outputName, m_ipGPUtilities);

							//If the table/featureclass has a dbaseworkspace, the user will have specified a dbf
							//extension, or none. Either way, it needs to be changed to .shp
							bool correctOutputPath = true;
							outputDataset = dataObject as IDataset;
							if (outputDataset != null)
							{
								IWorkspace workspace = outputDataset.Workspace;
								// Only folder-based workspaces get their path extension rewritten,
								// to .shp for feature classes and .dbf for tables.
								correctOutputPath = (workspace.IsDirectory());
							}
							if (correctOutputPath)
							{
								string path = outputName;
								if (outputDE is IDEFeatureClass)
								{
									path = System.IO.Path.ChangeExtension(outputName, "shp");
								}
								else if (outputDE is IDETable)
								{
									path = System.IO.Path.ChangeExtension(outputName, "dbf");
								}

								outputDE.CatalogPath = path;
							}
							outputExists = true;
							if ((outputDataset != null) && (m_overwriteOutput))
							{
								IDatasetEdit datasetEdit = outputDataset as IDatasetEdit;
								if (datasetEdit != null)
								{
									editing = datasetEdit.IsBeingEdited();
								}
								// Data being edited is never deleted here; the layer showing it is
								// disconnected first so the delete is not blocked by the map.
								if (!editing)
								{
									DisconnectLayer(outputDE);
									try
									{
										outputDataset.Delete();
										outputDeleted = true;
									}
									catch (Exception e)
									{
										Logger.Trace(e.ToString(), System.Diagnostics.TraceLevel.Error);
										outputDeleted = false;
									}
								}
							}
						}
					}
				}
				else if ((outputDataset == null) && (outputExists != false) && (m_overwriteOutput))
				{
					//Save mem-based data elements as we need an IDataset object to delete it.
					IDEUtilities deUtilities = new DEUtilitiesClass();
					try
					{
						// A failure to open is only traced; the delete below is still tried
						// through the GP utilities.
						outputDataset = deUtilities.OpenDataset(outputDE);
					}
					catch (Exception e)
					{
						Logger.Trace(e.ToString(), System.Diagnostics.TraceLevel.Error);
					}
					IDatasetEdit datasetEdit = outputDataset as IDatasetEdit;
					if (datasetEdit != null)
					{
						editing = datasetEdit.IsBeingEdited();
					}
					if (!editing)
					{
						try
						{
							outputDeleted = true;
							DisconnectLayer(outputDE);
							m_ipGPUtilities.Delete(outputGPValue);
						}
						catch (Exception e)
						{
							Logger.Trace(e.ToString(), System.Diagnostics.TraceLevel.Error);
							outputDeleted = false;
						}
					}
					else
					{
						outputDeleted = false;
					}
				}
				else if (outputExists)
				{
					// An existing output is kept when overwriting is off, and the message below
					// reports it.
					outputDeleted = false;
				}
				else
				{
					outputDeleted = true;
				}
				if (!outputDeleted)
				{
					string outputFC = outputDE.CatalogPath;
					string message = "";
					// The message order matters: an edit lock is reported first, then a failed
					// overwrite, and otherwise the output is reported as already present.
					if (editing)
					{
						message = string.Format(RMW.GetStr("IDS_CANNOT_DELETE_0__IT", typeof(BaseGPFunction)), outputFC);
					}
					else if ((outputExists) && (m_overwriteOutput))
					{
						message = string.Format(RMW.GetStr("IDS_CANNOT_DELETE_0__MAY", typeof(BaseGPFunction)), outputFC);
					}
					else
					{
						message = string.Format(RMW.GetStr("IDS_OUTPUT_0_ALREADY", typeof(BaseGPFunction)), outputFC);
					}

					Logger.Trace(message);
				}
			}
		}

		/// <summary>
		/// Hack for previously created tables in temporary FGDB
		/// </summary>
		/// <param name="filePath"></param>
		/// <param name="pGPUtilities"></param>
		protected void CheckFileExistenceInWorkspace(string filePath, IGPUtilities pGPUtilities)
		{
			IName outputTableName = pGPUtilities.CreateTableName(filePath);
			if (outputTableName != null)
			{
				string tableFileName = System.IO.Path.GetFileName(filePath);
				IDatasetName pDataSetName = outputTableName as IDatasetName;
				if (pDataSetName != null)
				{
					IWorkspaceName pWorkspaceName = pDataSetName.WorkspaceName;
					object dataObject = ((IName)pWorkspaceName).Open();

					IWorkspace workspace = dataObject as IWorkspace;
					string workspacePath = workspace.PathName;
					IEnumDataset datasets = workspace.get_Datasets(esriDatasetType.esriDTAny);
					if (datasets != null)
					{
						datasets.Reset();
						IDataset currDataset = datasets.Next();
						while (currDataset != null)
						{
							string name = currDataset.Name;
							// The comparison uses only the file name, so a matching name in any
							// dataset of the workspace counts as a clash.
							if (name.ToUpper().Equals(tableFileName.ToUpper()))
							{
								throw new BAException(
									string.Format("Internal error: Output {0} already exists within {1}", tableFileName, workspacePath));
							}

							IFeatureDataset featureDataSet = currDataset as IFeatureDataset;
							if (featureDataSet != null)
							{
								IEnumDataset enumSubDataset = featureDataSet.Subsets;
								if (enumSubDataset != null)
								{
									IDataset currSubDataset = enumSubDataset.Next();
									while (currSubDataset != null)
									{
										string subName = currSubDataset.Name;
										if (subName.ToUpper().Equals(tableFileName.ToUpper()))
										{
											throw new BAException(
											string.Format("Internal error: Output {0} already exists within {1}", tableFileName, workspacePath));
										}

										currSubDataset = enumSubDataset.Next();
									}
								}
							}

							currDataset = datasets.Next();
						}
					}
				}
			}
		}

		/// <summary>
		/// This function searches through the display layers and removes
		/// any non-dynamic layers from the map (disconnects the display).
		/// </summary>
		/// <param name="outputDE"></param>
		protected void DisconnectLayer(IDataElement outputDE)
		{
			string outputPath = outputDE.CatalogPath;
			ILayer layer = null;
			IEnumLayer layers = m_ipGPUtilities.GetMapLayers();
			if (layers != null)
			{
				layers.Reset();
				ILayer tempLayer = layers.Next();
				while (tempLayer != null)
				{
					//This is needed for the gp api call to Delete. Query layers won't
					//show up as non-dynamic layers, so do not remove their display.
					IDataset layerDS = m_ipGPUtilities.OpenDatasetFromLocation(outputPath);

					if (layerDS != null)
					{
						IFeatureClass layerFeatureClass = layerDS as IFeatureClass;
						IFeatureClass displayFeatureClass = null;

						// The display feature class of a geo feature layer is compared first, then
						// the plain feature class, with reference equality on the returned
						// objects.
						IGeoFeatureLayer geoFL = tempLayer as IGeoFeatureLayer;
						if (geoFL != null)
						{
							displayFeatureClass = geoFL.DisplayFeatureClass;

							if (displayFeatureClass == layerFeatureClass)
							{
								layer = tempLayer;
							}
						}

						IFeatureLayer featureLayer = tempLayer as IFeatureLayer;
						if (featureLayer != null && layer == null)
						{
							displayFeatureClass = featureLayer.FeatureClass;

							if (displayFeatureClass == layerFeatureClass)
							{
								layer = tempLayer;
							}
						}

						if (layer != null)
						{
							break;
						}

					}

					tempLayer = layers.Next();
				}
			}

			//Disconnect the display
			if (layer != null)
			{
				IFeatureLayer featLayer = layer as IFeatureLayer;
				//Cast to IDataLayer2 to get Disconnect method
				IDataLayer2 displayDL2 = featLayer as IDataLayer2;
				if (displayDL2 != null)
				{
					displayDL2.Disconnect();
				}
			}
		}

		/// <summary>
		/// Get output folder from the active project by name specified 
		/// </summary>
		/// <returns></returns>
		protected virtual IBAFolder GetOutputRepositoryFolder()
		{
			// A tool with no category has no output folder; an unknown category or no active
			// project also gives null.
			if (m_category == null)
				return null;

			IBAProject activeProject = Utilities.GetActiveProject();
			if (activeProject != null)
			{
				switch (m_category)
				{
					case "Customer Setup":
						return activeProject.CustomersFolder;
					case "Store Setup":
						return activeProject.StoresFolder;
					case "Trade Areas":
						return activeProject.TradeAreasFolder;
					case "Analysis":
						return activeProject.AnalysesFolder;
					// Reports share the analyses folder with Analysis tools.
					case "Reports":
						return activeProject.AnalysesFolder;
					case "Modeling":
						return activeProject.ModelsResultsFolder;
					default:
						break;
				}
			}
			return null;
		}

		public MetadataValues.LayerTypes GetOutLayerType()
		{
			switch (m_category)
			{
				case "Customer Setup":
					return MetadataValues.LayerTypes.CustomerLayer;
				case "Store Setup":
					return MetadataValues.LayerTypes.StoreLayer;
				case "Trade Areas":
					return MetadataValues.LayerTypes.TradeAreaLayer;
				// Reports and Analysis map to the same layer type, in line with their shared
				// output folder.
				case "Reports":
				case "Analysis":
					return MetadataValues.LayerTypes.AnalysisLayer;
				case "Modeling":
					return MetadataValues.LayerTypes.ModelingResultLayer;
				default:
					break;
			}
			// Any category not listed, including null, maps to Undefined.
			return MetadataValues.LayerTypes.Undefined;
		}

		private void GenerateGpToolsPythonSnippets(IArray paramValues)
		{
			StringBuilder sb = new StringBuilder();
			try
			{
				sb.Append("\n# ---------------------------------------------------------------------------\n");
				sb.Append(string.Format("# {0}\n", DisplayName));
				sb.Append(string.Format("# Created on: {0}\n", System.DateTime.Now));
				sb.Append("#   (generated by Business Analyst)\n");
				sb.Append("# ---------------------------------------------------------------------------\n");
				sb.Append("\n");
				sb.Append("\"\"\"\n");
				sb.Append("testname = <TODO: add testname here>\n");
				// build shell call
				StringBuilder sbCommand = new StringBuilder();
				sbCommand.Append("testname");
				for (int iCount = 0; iCount < paramValues.Count; iCount++)
				{
					IGPParameter param = paramValues.get_Element(iCount) as IGPParameter;
					// Derived parameters are skipped except the one named InputFeatureLayer, so
					// the header block lists the same parameters that CreateParametersList passes
					// in the generated call.
					if (!(param.ParameterType == esriGPParameterType.esriGPParameterTypeDerived && param.Name != "InputFeatureLayer"))
					{
						if (param != null)
						{
							sb.Append(string.Format("# {0}\n", param.DisplayName));

							string py_param_name = param.Name.Replace(" ", "_");
							sb.Append(string.Format("{0} = {1}\n", py_param_name, GetParameterValueAsString(param)));
							sbCommand.Append(", ");
							sbCommand.Append(py_param_name);
							sb.Append("\n");
						}
						else
						{
							sb.Append(string.Format("parameter {0} is null\n", iCount));
						}

					}
				}

				sb.Append(string.Format("{0}({1}, <add additional parameters here>)\n", Name, sbCommand.ToString()));
				sb.Append("\"\"\"\n");
				sb.Append("\n");
				sb.Append("import arcgisscripting, os, sys\n");
				sb.Append("gp = arcgisscripting.create()\n");

				AddCheckedOutExtensions("gp.CheckOutExtension(\"{0}\")\n", sb);

				sb.Append("\n");
				sb.Append("# Make data path relative (not relevant unless data is moved here and paths modified)\n");
				sb.Append("gp.workspace = sys.path[0]\n");
				sb.Append("\n");
				sb.Append("# Set Environments\n");
				sb.Append("gp.OverwriteOutput = 1\n");
				sb.Append("gp.qualifiedfieldnames = 'True'\n");
				sb.Append("gp.autocommit = '1000'\n");
				sb.Append("gp.randomgenerator = '0 ACM599'\n");
				sb.Append("\n");
				sb.Append("try:\n");
				sb.Append(string.Format("\tprint 'Running test case > BA10 {0}'\n", Name));
				sb.Append(string.Format("\tgp.{0}({1})\n", Name, CreateParametersList(paramValues)));
				sb.Append("\tprint 'Tool execution SUCCEEDED'\n");
				sb.Append("except:\n");
				sb.Append("\tprint 'Tool execution FAILED'\n");
				sb.Append("\n");
				sb.Append("# Print the gpmessages\n");
				sb.Append("print 'GPMessages returned by the tool are below\\n%s\\n' % ('='*41)\n");
				sb.Append("print gp.GetMessages()\n");
				sb.Append("\n");
				sb.Append("# Wait until dismissed\n");
				sb.Append("os.system('pause')\n");
				sb.Append("\n# ---------------------------------------------------------------------------\n");
			}
			catch (Exception e)
			{
				sb = new StringBuilder();
				sb.Append(DisplayName + ": -- Cannot generate Python snippet: " + e.ToString());
			}
			// The text is built with \n and turned into \r\n only at the end, so the log holds
			// Windows line breaks; on any failure a one-line message is logged instead of a
			// partial script.
			Logger.TraceUnconditionally(sb.ToString().Replace("\n", "\r\n"));
		}

		private string CreateParametersList(IArray parameters)
		{
			StringBuilder sbRetVal = new StringBuilder();
			long iArrayCount = parameters.Count;
			string tempFolder = Utilities.GetTemporaryFolder();
			for (int i = 0; i < (int)iArrayCount; i++)
			{
				object obj = parameters.get_Element(i);
				IGPParameter gpParam = obj as IGPParameter;
				if (gpParam != null)
				{
					// This filter must stay the same as the one in GenerateGpToolsPythonSnippets;
					// otherwise the argument list and the listed variables no longer line up.
					if (!(gpParam.ParameterType == esriGPParameterType.esriGPParameterTypeDerived && gpParam.Name != "InputFeatureLayer"))
					{
						if (sbRetVal.Length != 0)
						{
							sbRetVal.Append(",");
						}
						sbRetVal.Append(GetParameterValueAsString(gpParam));
					}
				}
			}
			return sbRetVal.ToString();
		}

		private string GetParameterValueAsString(IGPParameter gpParam)
		{
			string param = "";
			if (gpParam == null)
			{
				param = "__INVALID_PARAMETER__";
			}
			else if (gpParam.Value is IGPFeatureLayer && gpParam.Direction == esriGPParameterDirection.esriGPParameterDirectionInput)
			{
				// For an input feature layer the on-disk path of its data is written instead of
				// the layer text, trying a layer first, then a feature class, then a table.
				IDataset ds = null;
				IFeatureLayer flayer = m_paramsSupport.DecodeFeatureLayer(gpParam.Name);
				if (flayer != null)
				{
					ds = (IDataset)flayer.FeatureClass;
				}
				else
				{
					ds = m_paramsSupport.DecodeFeatureClass(gpParam.Name) as IDataset;
					if (ds == null)
					{
						ds = m_paramsSupport.DecodeTable(gpParam.Name) as IDataset;
					}
				}
				if (ds != null)
				{
					param = DBUtilities.GetDatasetFilePath(ds);
				}
				else
				{
					// When no dataset can be resolved, an empty Python string literal is written,
					// so the frame check below leaves it as it is.
					param = "''";
				}
			}
			else
			{
				//in some cases the gpParam.GetAsText() returns nothing, because the param's value
				//was not set at all (AFAIK).. so fill in # instead.
				IGPValue gpValue = gpParam.Value;
				if (gpValue != null)
				{
					param = gpValue.GetAsText();
				}
				else
				{
					param = "#";
				}
			}
			// For multivalue parameters written as 'a';'b', the first and last items are quoted
			// but the whole string is not; wrapping it again with the other quote kind turns it
			// into one Python literal.
			if (gpParam.DataType is IGPMultiValueType)
			{
				string[] values = param.Split(';');
				if (values.Length > 0
					&& FramedWithQuotes(values[0]) 
					&& FramedWithQuotes(values[values.Length-1]))
				{
					// If the text already holds single quotes, double quotes are used for the
					// outer frame so the inner quotes stay literal.
					if (param.IndexOf('\'') >= 0)
					{
						param = string.Format( "\"{0}\"", param);
					}
					else
					{
						param = string.Format( "'{0}'", param);
					}
				}
			}

			// An empty value is written as # so the generated call still has an argument in that
			// position.
			if (string.IsNullOrEmpty(param))
			{
				param = "#";
			}
			// Values that are already framed are left alone to avoid quoting them twice.
			if (!FramedWithQuotes(param))
			{
                if (param.IndexOf('\'') >= 0)
				{
                    param = string.Format("\"{0}\"", param);
				}
				else
				{
                    param = string.Format("'{0}'", param);
				}
			}
			// Backslashes are doubled so Windows paths survive inside a Python string literal; for
			// example C:\data\a.shp becomes C:\\data\\a.shp.
			return param.Replace("\\", "\\\\");
		}

		private bool FramedWithQuotes(string str)
		{
			if (string.IsNullOrEmpty(str))
				return false;
			return (str[0] == '"' && str[str.Length - 1] == '"') || (str[0] == '\'' && str[str.Length - 1] == '\'');
		}

		/// <summary>
		/// Check out whatever extensions are required for this tool
		/// </summary>
		/// <param name="checkOutExtensionStringFormat"></param>
		/// <param name="sb"></param>
		private void AddCheckedOutExtensions(string checkOutExtensionStringFormat, StringBuilder sb)
		{
			int i;
			esriLicenseExtensionCode licenseExtensionCode = (esriLicenseExtensionCode)0;
			Type type = typeof(esriLicenseExtensionCode);
			FieldInfo[] fields = type.GetFields();
			// Starts at 1 because the first field that reflection returns for an enum type is the
			// instance field holding the underlying value, not a named code; the named codes
			// follow it as static fields.
			for (i = 1; i < fields.Length; ++i)
			{
				// Passing the instance to GetValue is harmless for the static enum fields, where
				// the argument is ignored.
				esriLicenseExtensionCode curCode = (esriLicenseExtensionCode)fields[i].GetValue(licenseExtensionCode);
				if (Utilities.IsExtensionCheckedOut(curCode))
				{
					sb.Append(string.Format("gp.CheckOutExtension(\"{0}\")\n", GetExtensionCodeString(curCode)));
				}
			}
		}

		/// <summary>
		/// Get ITrackCancel form environment manager through client helper
		/// </summary>
		/// <returns></returns>
		protected ITrackCancel GetTrackCancelFromGPEnvironment()
		{
			// The helper is created by its COM class ID; CreateInstance fails if that class is not
			// registered.
			Type BAGPHelperType = Type.GetTypeFromCLSID(new Guid("D69000C4-B598-4181-B07A-3A3C7606C1BB"));
			IBAGPHelper helper = (IBAGPHelper)Activator.CreateInstance(BAGPHelperType);
			return helper.GetTrackCancel();
		}

		protected string CheckErrorMessages(IGPMessages messages)
		{
			IEnumerable<IGPMessage> errors = Utilities.MakeSequence<IGPMessage>(messages.GetMessage, messages.Count).Where(m => m.IsError());
			// Only error messages are kept, joined with a semicolon and a line break; with no
			// errors the result is an empty string.
			return string.Join(";" + Environment.NewLine, errors.Select(m => m.Description));
		}


		/// <summary>
		/// Cut off "esriLicenseExtensionCode" from the name
		/// </summary>
		/// <param name="curCode"></param>
		/// <returns></returns>
		private string GetExtensionCodeString(esriLicenseExtensionCode curCode)
		{
			// The prefix length is stored once, so every code name must start with the same
			// prefix; a code name shorter than that length would make Substring throw.
			return curCode.ToString().Substring(s_licenseExtensionCodeLength);
		}

		private void PutToLoadOnlyMode(IFeatureClass featureClass)
		{
			IFeatureClassLoad loadFC = featureClass as IFeatureClassLoad;
			if (loadFC != null)
			{
				loadFC.LoadOnlyMode = true;
				m_featureClassesInLoadOnlyMode.Add(loadFC);
			}
		}

		protected void AddCleanupHandler(Action cleanupHandler)
		{
			// Removing before adding keeps the handler subscribed only once, however often this is
			// called with the same delegate.
			Cleanup -= cleanupHandler;
			Cleanup += cleanupHandler;
		}

		/// <summary>
		/// Supporting class for handling GP function parameters
		/// </summary>
		[ComVisible(false)]
		public partial class GPParametersSupport : IDisposable
		{
			/// <summary>
			/// parameters in the order as they were declared (called back in UpdateParameters)
			/// </summary>
			private ArrayList m_originalOrderedParams = new ArrayList();
			/// <summary>
			/// Containts parameters under names (string->IGPParameterEdit)
			/// </summary>
			private Hashtable m_name2parameter = new Hashtable(5);
			/// <summary>
			/// Containts parameters under names (string->System.Int32)
			/// </summary>
			private Hashtable m_name2index = new Hashtable(5);
			/// <summary>
			/// array of parameters
			/// </summary>
			private IArray m_array = new ArrayClass();

			/// <summary>
			/// baseGPFunction
			/// </summary>
			private BaseGPFunction m_baseGPFunction;
			/// <summary>
			/// GP environment
			/// </summary>
			private IGPEnvironmentManager m_envManager;
			/// <summary>
			/// indicates whether Filling is in progress(it's better to ignore onChange calls)
			/// </summary>
			private bool m_fillInProgress = false;
			/// <summary>
			/// indicated whether need to call UpdateParameters after adding derived fields
			/// UpdateParameters will be called after derived fields/feature layer is added
			/// we do not want to call UpdateParameters during adding of parameters (self-referential)
			/// </summary>
			private bool m_updateValues = false;

			private IGPMessages m_paramMessages;
			//helper
			private IGPUtilities m_ipGPUtilities;

			public GPParametersSupport(BaseGPFunction func)
			{
				m_baseGPFunction = func;
			}

			/// <summary>
			/// Add multiple parameters into collection
			/// </summary>
			/// <param name="parameters"></param>
			public void AddRangeParameters(IArray parameters)
			{
				for (int i = 0; i < parameters.Count; i++)
				{
					IGPParameter gpParameter = parameters.get_Element(i) as IGPParameter;
					// Elements that are not IGPParameter are passed on as null.
					AddParameter(gpParameter);
				}
			}

			/// <summary>
			/// Add single parameter to collection
			/// </summary>
			/// <param name="param"></param>
			public void AddParameter(IGPParameterEdit param)
			{
				AddParameter((IGPParameter)param);
			}

			/// <summary>
			/// Add single parameter to collection and specify category name
			/// </summary>
			/// <param name="param"></param>
			public void AddParameter(string category, IGPParameterEdit param)
			{
				param.Category = category;
				AddParameter((IGPParameter)param);
			}

			/// <summary>
			/// Add single parameter to collection with dependencies
			/// </summary>
			/// <param name="param"></param>
			/// <param name="dependencies"></param>
			public void AddParameter(IGPParameterEdit param, params string[] dependencies)
			{
				// Dependencies are added before the parameter is stored so it enters the
				// collection complete.
				foreach (string dependent in dependencies)
				{
					param.AddDependency(dependent);
				}
				AddParameter((IGPParameter)param);
			}

			/// <summary>
			/// Add single parameter to collection with dependencies and category
			/// </summary>
			/// <param name="param"></param>
			/// <param name="dependencies"></param>
			public void AddParameter(string category, IGPParameterEdit param, params string[] dependencies)
			{
				param.Category = category;
				AddParameter(param, dependencies);
			}

		}
	}
}
