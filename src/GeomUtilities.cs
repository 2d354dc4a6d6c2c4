/*
 * Gathers planar geometry helpers. They build simplified, densified polygons from a geoprocessing
 * polygon or an envelope, test which side of a line points lie on, measure distance, label the
 * compass direction between two points, and pack points into a multipoint. Direction labels are
 * read from localized resources when the class is first used. GetDirection compares positions in
 * WGS 1984 after projecting copies of its inputs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geoprocessing;

namespace dalraRa.Common
{
    public sealed class GeomUtilities
    {
        static string D_NW = RMW.GetStr("IDS_NW", typeof(GeomUtilities));
        static string D_W = RMW.GetStr("IDS_W", typeof(GeomUtilities));
        static string D_SW = RMW.GetStr("IDS_SW", typeof(GeomUtilities));
        static string D_NE = RMW.GetStr("IDS_NE", typeof(GeomUtilities));
        static string D_E = RMW.GetStr("IDS_E", typeof(GeomUtilities));
        static string D_SE = RMW.GetStr("IDS_SE", typeof(GeomUtilities));
        static string D_N = RMW.GetStr("IDS_N", typeof(GeomUtilities));
        static string D_S = RMW.GetStr("IDS_S", typeof(GeomUtilities));

        /// <summary>
        /// The private constructor keeps the class from being instantiated, since every member is
        /// static.
        /// </summary>
        private GeomUtilities() { }

        public static IPolygon BuildPolygon(IGPPolygon gpPolygon)
        {
            if (gpPolygon == null)
                return null;

            // Vertex coordinates are copied as they are, without projection, into a polygon in the
            // default spatial reference.
            IPolygon oRegionPolygon = new PolygonClass();
            oRegionPolygon.SpatialReference = SRUtilities.CreateDefaultSR();
            IPointCollection pointCollection = oRegionPolygon as IPointCollection;
            int vertexCount = gpPolygon.Count;
            for (int i = 0; i < vertexCount; i++)
            {
                IPoint pPoint = new PointClass();
                double X, Y;
                gpPolygon.GetCoords(i, out X, out Y);
                pPoint.PutCoords(X, Y);
                object before = Missing.Value;
                object after = Missing.Value;
                pointCollection.AddPoint(pPoint, ref before, ref after);
            }

            ITopologicalOperator2 t2 = oRegionPolygon as ITopologicalOperator2;
            // Clearing IsKnownSimple forces Simplify to actually run. If the simplified result has
            // an empty envelope, null is returned.
            t2.IsKnownSimple = false;
            t2.Simplify();
            if (oRegionPolygon.Envelope.IsEmpty)
                return null;
            // Densify limits segment length to one hundredth of the envelope height, for example
            // 20 units for a polygon 2000 units tall, and the result is then simplified again.
            oRegionPolygon.Densify(oRegionPolygon.Envelope.Height / 100, 0);

            t2 = oRegionPolygon as ITopologicalOperator2;
            t2.IsKnownSimple = false;
            t2.Simplify();
            return oRegionPolygon;
        }

        public static IPolygon BuildPolygon(IEnvelope envelope)
        {
            
            IPolygon oRegionPolygon = new PolygonClass() as IPolygon;
            IPointCollection pointCollection = oRegionPolygon as IPointCollection;
            // The polygon keeps the envelope's spatial reference and gets the four corners
            // counterclockwise from the lower left. The same simplify and densify steps as in the
            // other overload follow.
            oRegionPolygon.SpatialReference = envelope.SpatialReference;
            object missing = Missing.Value;
          
            IPoint p1 = new PointClass(); p1.PutCoords(envelope.XMin, envelope.YMin);
            pointCollection.AddPoint(p1, ref missing, ref missing);
            IPoint p2 = new PointClass(); p2.PutCoords(envelope.XMax, envelope.YMin);
            pointCollection.AddPoint(p2, ref missing, ref missing);
            IPoint p3 = new PointClass(); p3.PutCoords(envelope.XMax, envelope.YMax);
            pointCollection.AddPoint(p3, ref missing, ref missing);
            IPoint p4 = new PointClass(); p4.PutCoords(envelope.XMin, envelope.YMax);
            pointCollection.AddPoint(p4, ref missing, ref missing);
            ITopologicalOperator2 t2 = oRegionPolygon as ITopologicalOperator2;
            t2.IsKnownSimple = false;
            t2.Simplify();
            if (oRegionPolygon.Envelope.IsEmpty)
                return null;
            oRegionPolygon.Densify(oRegionPolygon.Envelope.Height / 100, 0);

            t2 = oRegionPolygon as ITopologicalOperator2;
            t2.IsKnownSimple = false;
            t2.Simplify();
            return oRegionPolygon;
           
        }

        /// <summary>
        /// Each point is measured by its vertical offset from the line at its own x. A positive
        /// product means both points lie above the line or both below it. For a vertical line,
        /// horizontal offsets are compared instead. A point exactly on the line gives false.
        /// </summary>
        public static bool IsOneSide(
            double x1, double y1,
            double x2, double y2,
            double xL1, double yL1, double xL2, double yL2
            )
        {
            if (xL1 == xL2)
                return (x1 - xL1) * (x2 - xL2) > 0;

            // Take the line through (0,0) and (2,2). Points (0,1) and (1,3) have offsets 1 and 2,
            // product 2, so the result is true. Points (0,1) and (2,1) have offsets 1 and -1, so
            // the result is false.
            return (y1 - yL1 + (yL1 - yL2) * (x1 - xL1) / (xL2 - xL1)) *  //could be < 0 - examination if the two point are on the same side of the line
                    (y2 - yL1 + (yL1 - yL2) * (x2 - xL1) / (xL2 - xL1)) > 0;
        }

        public static bool IsOneSide(
            IPoint pt1, IPoint pt2,
            IPoint ptL1, IPoint ptL2
            )
        {
            return IsOneSide(pt1.X, pt1.Y, pt2.X, pt2.Y, ptL1.X, ptL1.Y, ptL2.X, ptL2.Y);
        }

        /// <summary>
        /// This is plain planar distance in the points' own units; spatial references are not
        /// checked.
        /// </summary>
        public static double EuclideanDistance(IPoint pt1, IPoint pt2)
        {
            return Math.Sqrt(Math.Pow(pt1.X - pt2.X, 2) + Math.Pow(pt1.Y - pt2.Y, 2));
        }

        public static string GetDirection(IPoint fromPt, IPoint toPt)
        {
            if (fromPt == null || toPt == null)
                return "";

            // Cloning means the projection below changes only these copies, not the caller's
            // points.
            fromPt = ((IClone)fromPt).Clone() as IPoint;
            toPt = ((IClone)toPt).Clone() as IPoint;

            // projecting to WGS 1984
            if (fromPt.SpatialReference == null || fromPt.SpatialReference.FactoryCode != (int)esriSRGeoCSType.esriSRGeoCS_WGS1984)
                SRUtilities.ProjectGeom(fromPt, SRUtilities.CreateWGS84SR());
            if (toPt.SpatialReference == null || toPt.SpatialReference.FactoryCode != (int)esriSRGeoCSType.esriSRGeoCS_WGS1984)
                SRUtilities.ProjectGeom(toPt, SRUtilities.CreateWGS84SR());

            // calculating direction
            double fromPtX = fromPt.X, fromPtY = fromPt.Y, toPtX = toPt.X, toPtY = toPt.Y;
            // Exact equality decides the cardinal labels. Going from (10, 50) to (11, 50) gives
            // east, but going to (11, 50.0001) gives northeast. Identical points fall through to
            // --.
            if (toPtX < fromPtX && toPtY > fromPtY) return D_NW;
            if (toPtX < fromPtX && toPtY == fromPtY) return D_W;
            if (toPtX < fromPtX && toPtY < fromPtY) return D_SW;
            if (toPtX > fromPtX && toPtY > fromPtY) return D_NE;
            if (toPtX > fromPtX && toPtY == fromPtY) return D_E;
            if (toPtX > fromPtX && toPtY < fromPtY) return D_SE;
            if (toPtX == fromPtX && toPtY > fromPtY) return D_N;
            if (toPtX == fromPtX && toPtY < fromPtY) return D_S;

            return "--";
        }

        public static IPointCollection MakePointCollection(IEnumerable<IPoint> points, ISpatialReference spReference)
        {
            // A null spatial reference, null points or an empty sequence throws before anything is
            // built.
            if (spReference == null)
                throw new ArgumentNullException("spatialReference");
            if (points == null)
                throw new ArgumentNullException("points");
            if (!points.Any())
                throw new ArgumentException("Points collection is empty", "points");

            IPointCollection retval = new MultipointClass
                             {
                                 SpatialReference = spReference
                             };
            object missingValue = Type.Missing;
            foreach (var point in points)
            {
                // A point whose SpatialReferenceImpl differs from the target's is passed to
                // ProjectGeom before it is added.
                if (point.SpatialReference.SpatialReferenceImpl != spReference.SpatialReferenceImpl)
                    SRUtilities.ProjectGeom(point, spReference);
                retval.AddPoint(point, ref missingValue, ref missingValue);
            }

            return retval;
        }
    }
}
