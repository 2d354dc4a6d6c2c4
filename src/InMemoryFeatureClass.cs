/*
 * Copies features from a source feature class into a new feature class built in a fresh in-memory
 * workspace. The new schema holds an OID field, a clone of the source shape field, and one field
 * per requested name. When the source has a BDS reader with summarizations, each requested field
 * takes its alias and type from the matching summarization, or double if none matches; otherwise
 * it is cloned from the source field. A DataReader then walks the given cursor and inserts each
 * row's shape and values, stepping progress every ten rows when a progressor is available.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.esriSystem;

using UR_Logging;

using BDSLib;

namespace dalraRa.Common
  {
    public static class InMemoryFeatureClass
      {
        public static IFeatureClass  Fill(IFeatureClass                 source,
                                          IFeatureCursor                oids,
                                          IEnumerable<string>           fieldNames)
          {
            // Passes a null ITrackCancel, so no progress is reported.
            return Fill(source, oids, fieldNames, null);
          }

        public static IFeatureClass  Fill(IFeatureClass                 source,
                                          IFeatureCursor                oids,
                                          IEnumerable<string>           fieldNames,
                                          ITrackCancel                  tc)   // Can be null.
          {
            IFieldsEdit fields      = new FieldsClass();
            IFieldEdit  fieldToAdd  = new FieldClass();

            // The OID field is added first and the shape clone second, so requested fields start
            // at index 2.
            fieldToAdd.Name_2      = "OID";
            fieldToAdd.Type_2      = esriFieldType.esriFieldTypeOID;

            fields.AddField(fieldToAdd);

            var field = source.Fields.get_Field(source.FindField(source.ShapeFieldName));

            fields.AddField((IField) ((IClone) field).Clone());

            IBDSSummarizations  summarizations  =  null;

            IBDSReader  bdsReader  =  Utilities.GetBDSReader(source);

            if (bdsReader != null)
                summarizations  =  bdsReader.Summarizations;

            var sourceFields = source.Fields;
            var indexByName  = new FieldIndices();

            foreach (string fieldName in fieldNames)
              {
                if (summarizations != null)
                  {
                    fieldToAdd       = new FieldClass();
                    fieldToAdd.Name_2  = fieldName;

                    int  indexOfSumm  =  summarizations.FindSummarization(fieldName);

                    // A name with no matching summarization still gets a field, typed as double
                    // and without an alias.
                    if (indexOfSumm >= 0)
                      {
                        var summ  =  (IBDSSummarization4) summarizations.GetSum(indexOfSumm);

                        fieldToAdd.AliasName_2  =  summ.Alias;
                        fieldToAdd.Type_2       =  summ.Type;
                      }
                    else
                        fieldToAdd.Type_2 = esriFieldType.esriFieldTypeDouble;
                  }
                else
                  {
                    var field_2 = sourceFields.get_Field(sourceFields.FindField(fieldName));
                    // The clone is marked editable before it is added.
                    fieldToAdd  =  (IFieldEdit) field_2.Clone();
                    fieldToAdd.Editable_2  =  true;
                  }

                fields.AddField(fieldToAdd);

                // Records where this name's value goes in each buffer, e.g. with fields a and b
                // requested, a maps to 2 and b to 3.
                indexByName[fieldName] = fields.FieldCount - 1;
              }


            IStepProgressor   sp           = null;

            if (tc != null)
                sp = tc.Progressor as IStepProgressor;


            IPropertySet propertySet  =  null;

            // Each call creates a new in-memory workspace, so the results of separate calls do not
            // share a workspace.
            IWorkspaceName  newWSN     =  WorkspaceFactories.InMemory.Create(null, "BAData", propertySet, 0);
            IWorkspace      workspace  =  (IWorkspace) ((IName) newWSN).Open();
            IFields         newFields;

            var  fc  =  DBUtilities.CreateFeatureClass((IFeatureWorkspace) workspace, "BATempFeatures", fields, out newFields);

            // With a null cursor, the empty feature class is returned.
            if (oids != null)
              {
                var  dataReader  =  DataReader.Create(source, oids, fieldNames);

                // Passing false turns insert buffering off.
                IFeatureCursor     fCursor   =  fc.Insert(false);
                IFeatureBuffer     fBuffer;

                const int  NumberOfRowsAfterSteppingOfCursor  = 10;
                int        rowCounterForSteppingTheCursor     = 0;


                while (dataReader.MoveNext())
                  {
                    fBuffer         =  fc.CreateFeatureBuffer();
                    fBuffer.Shape   =  dataReader.GetShape();

                    // Values are read by name from the reader and written to the position recorded
                    // in indexByName.
                    foreach (var fieldName in fieldNames)
                        fBuffer.set_Value(indexByName[fieldName],
                                          dataReader.GetValue(fieldName));

                    fCursor.InsertFeature(fBuffer);

                    rowCounterForSteppingTheCursor++;

                    // Steps once per ten inserted rows, e.g. 25 rows give two steps. sp is null
                    // when there is no ITrackCancel or its progressor is not an IStepProgressor.
                    if (rowCounterForSteppingTheCursor % NumberOfRowsAfterSteppingOfCursor == 0
                        &&
                        tc != null)
                      {
                        if (sp != null)
                            sp.Step();
                      }
                  }
              }

            return fc;
          }
      }
  }
