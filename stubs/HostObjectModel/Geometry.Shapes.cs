// Stand-in for the GIS host's geometry classes (ESRI.ArcGIS.Geometry), which can't be had here:
// points, envelopes, rings, polygons and multipoints that hold their vertices and compute what
// follows plainly from the coordinates (extent, length, centroid, densifying, generalizing).
// Projecting is the host's projection engine: Project only takes on the new spatial reference and
// keeps the coordinates as they are.
using System;
using System.Collections.Generic;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.ArcGIS.Geometry
{
    public class Point : IPoint, IClone, ITopologicalOperator
    {
        /// <summary>Vertices of the circle that Buffer returns.</summary>
        private const int BufferVertexCount = 64;

        public double X { get; set; }
        public double Y { get; set; }
        public ISpatialReference SpatialReference { get; set; }

        public void PutCoords(double X, double Y)
        {
            this.X = X;
            this.Y = Y;
        }

        public void Project(ISpatialReference newReferenceSystem)
        {
            SpatialReference = newReferenceSystem;
        }

        public object Clone()
        {
            return new PointClass { X = X, Y = Y, SpatialReference = SpatialReference };
        }

        /// <summary>A polygon: a circle of the given radius about the point, in the point's units.</summary>
        public IGeometry Buffer(double distance)
        {
            Ring ring = new RingClass();
            for (int i = 0; i <= BufferVertexCount; i++)
            {
                double angle = 2 * Math.PI * (i % BufferVertexCount) / BufferVertexCount;
                ring.Vertices.Add(new XY(X + distance * Math.Sin(angle), Y + distance * Math.Cos(angle)));
            }
            Polygon polygon = new PolygonClass();
            polygon.Parts.Add(ring);
            polygon.SpatialReference = SpatialReference;
            return polygon;
        }

        public void Simplify()
        {
        }
    }

    public class PointClass : Point
    {
    }

    public class EnvelopeClass : IEnvelope, IClone
    {
        private double xMin, yMin, xMax, yMax;

        public EnvelopeClass()
        {
            IsEmpty = true;
        }

        public ISpatialReference SpatialReference { get; set; }
        public bool IsEmpty { get; private set; }
        public double XMin { get { return xMin; } set { xMin = value; IsEmpty = false; } }
        public double YMin { get { return yMin; } set { yMin = value; IsEmpty = false; } }
        public double XMax { get { return xMax; } set { xMax = value; IsEmpty = false; } }
        public double YMax { get { return yMax; } set { yMax = value; IsEmpty = false; } }
        public double Width { get { return IsEmpty ? 0 : xMax - xMin; } }
        public double Height { get { return IsEmpty ? 0 : yMax - yMin; } }

        public void PutCoords(double XMin, double YMin, double XMax, double YMax)
        {
            xMin = Math.Min(XMin, XMax);
            xMax = Math.Max(XMin, XMax);
            yMin = Math.Min(YMin, YMax);
            yMax = Math.Max(YMin, YMax);
            IsEmpty = false;
        }

        public void Expand(double dx, double dy, bool asRatio)
        {
            if (IsEmpty)
                return;
            if (asRatio)
            {
                dx = Width * (dx - 1) / 2;
                dy = Height * (dy - 1) / 2;
            }
            PutCoords(xMin - dx, yMin - dy, xMax + dx, yMax + dy);
        }

        public void Project(ISpatialReference newReferenceSystem)
        {
            SpatialReference = newReferenceSystem;
        }

        public object Clone()
        {
            return MemberwiseClone();
        }
    }

    internal struct XY
    {
        public readonly double X, Y;

        public XY(double x, double y)
        {
            X = x;
            Y = y;
        }

        public static double Distance(XY a, XY b)
        {
            return Math.Sqrt((a.X - b.X) * (a.X - b.X) + (a.Y - b.Y) * (a.Y - b.Y));
        }
    }

    /// <summary>A list of vertices with a spatial reference: the common part of rings and multipoints.</summary>
    public abstract class PointList : IGeometry, IPointCollection, IClone
    {
        internal readonly List<XY> Vertices = new List<XY>();

        public ISpatialReference SpatialReference { get; set; }
        public int PointCount { get { return Vertices.Count; } }

        public IPoint get_Point(int i)
        {
            return new PointClass { X = Vertices[i].X, Y = Vertices[i].Y, SpatialReference = SpatialReference };
        }

        public void AddPoint(IPoint inPoint, ref object before, ref object after)
        {
            XY vertex = new XY(inPoint.X, inPoint.Y);
            if (before is int)
                Vertices.Insert((int)before, vertex);
            else if (after is int)
                Vertices.Insert((int)after + 1, vertex);
            else
                Vertices.Add(vertex);
        }

        public void Project(ISpatialReference newReferenceSystem)
        {
            SpatialReference = newReferenceSystem;
        }

        public object Clone()
        {
            PointList copy = (PointList)Activator.CreateInstance(GetType());
            copy.Vertices.AddRange(Vertices);
            copy.SpatialReference = SpatialReference;
            return copy;
        }
    }

    public class MultipointClass : PointList
    {
    }

    /// <summary>A closed run of vertices, one part of a polygon.</summary>
    public class Ring : PointList
    {
        internal bool IsClosed
        {
            get { return Vertices.Count > 1 && Vertices[0].Equals(Vertices[Vertices.Count - 1]); }
        }

        /// <summary>The vertices with the first repeated at the end.</summary>
        internal List<XY> ClosedVertices()
        {
            List<XY> closed = new List<XY>(Vertices);
            if (closed.Count > 0 && !IsClosed)
                closed.Add(closed[0]);
            return closed;
        }

        /// <summary>Twice the signed area (shoelace formula); negative for a clockwise ring.</summary>
        internal double DoubleSignedArea()
        {
            List<XY> v = ClosedVertices();
            double sum = 0;
            for (int i = 0; i + 1 < v.Count; i++)
                sum += v[i].X * v[i + 1].Y - v[i + 1].X * v[i].Y;
            return sum;
        }
    }

    public class RingClass : Ring
    {
    }

    /// <summary>
    /// Rings (parts) of vertices. Points added straight to the polygon go to its last ring.
    /// </summary>
    public class Polygon : IPolygon, IPolycurve, IGeometryCollection, IPointCollection, ISegmentCollection, IArea, ITopologicalOperator2, IClone
    {
        internal readonly List<Ring> Parts = new List<Ring>();
        private ISpatialReference spatialReference;

        /// <summary>The polygon and its rings share one spatial reference.</summary>
        public ISpatialReference SpatialReference
        {
            get { return spatialReference; }
            set
            {
                spatialReference = value;
                foreach (Ring ring in Parts)
                    ring.SpatialReference = value;
            }
        }

        public bool IsKnownSimple { get; set; }

        public void Project(ISpatialReference newReferenceSystem)
        {
            SpatialReference = newReferenceSystem;
        }

        public int GeometryCount { get { return Parts.Count; } }

        public IGeometry get_Geometry(int index)
        {
            return Parts[index];
        }

        /// <summary>Adds a copy of the vertices of a ring, or of any other point collection, as a new ring.</summary>
        public void AddGeometry(IGeometry inGeometry, ref object before, ref object after)
        {
            IPointCollection points = inGeometry as IPointCollection;
            if (points == null)
                throw new ArgumentException("A polygon part must be a ring.", "inGeometry");
            Ring ring = new RingClass { SpatialReference = spatialReference };
            for (int i = 0; i < points.PointCount; i++)
            {
                IPoint p = points.get_Point(i);
                ring.Vertices.Add(new XY(p.X, p.Y));
            }
            if (before is int)
                Parts.Insert((int)before, ring);
            else if (after is int)
                Parts.Insert((int)after + 1, ring);
            else
                Parts.Add(ring);
            IsKnownSimple = false;
        }

        public int PointCount
        {
            get
            {
                int count = 0;
                foreach (Ring ring in Parts)
                    count += ring.PointCount;
                return count;
            }
        }

        public IPoint get_Point(int i)
        {
            foreach (Ring ring in Parts)
            {
                if (i < ring.PointCount)
                    return ring.get_Point(i);
                i -= ring.PointCount;
            }
            throw new ArgumentOutOfRangeException("i");
        }

        public void AddPoint(IPoint inPoint, ref object before, ref object after)
        {
            if (Parts.Count == 0)
                Parts.Add(new RingClass { SpatialReference = spatialReference });
            Parts[Parts.Count - 1].AddPoint(inPoint, ref before, ref after);
            IsKnownSimple = false;
        }

        /// <summary>The extent of all vertices; empty for a polygon without vertices.</summary>
        public IEnvelope Envelope
        {
            get
            {
                EnvelopeClass envelope = new EnvelopeClass { SpatialReference = spatialReference };
                bool first = true;
                foreach (Ring ring in Parts)
                {
                    foreach (XY v in ring.Vertices)
                    {
                        if (first)
                            envelope.PutCoords(v.X, v.Y, v.X, v.Y);
                        else
                            envelope.PutCoords(Math.Min(envelope.XMin, v.X), Math.Min(envelope.YMin, v.Y),
                                Math.Max(envelope.XMax, v.X), Math.Max(envelope.YMax, v.Y));
                        first = false;
                    }
                }
                return envelope;
            }
        }

        /// <summary>The perimeter: the length of every ring, closing segment included.</summary>
        public double Length
        {
            get
            {
                double length = 0;
                foreach (Ring ring in Parts)
                {
                    List<XY> v = ring.ClosedVertices();
                    for (int i = 0; i + 1 < v.Count; i++)
                        length += XY.Distance(v[i], v[i + 1]);
                }
                return length;
            }
        }

        /// <summary>The centre of mass of the area; the mean vertex when the area is zero.</summary>
        public IPoint Centroid
        {
            get
            {
                double area2 = 0, cx = 0, cy = 0, sx = 0, sy = 0;
                int count = 0;
                foreach (Ring ring in Parts)
                {
                    List<XY> v = ring.ClosedVertices();
                    for (int i = 0; i + 1 < v.Count; i++)
                    {
                        double cross = v[i].X * v[i + 1].Y - v[i + 1].X * v[i].Y;
                        area2 += cross;
                        cx += (v[i].X + v[i + 1].X) * cross;
                        cy += (v[i].Y + v[i + 1].Y) * cross;
                    }
                    foreach (XY p in ring.Vertices)
                    {
                        sx += p.X;
                        sy += p.Y;
                        count++;
                    }
                }
                PointClass centroid = new PointClass { SpatialReference = spatialReference };
                if (area2 != 0)
                    centroid.PutCoords(cx / (3 * area2), cy / (3 * area2));
                else if (count > 0)
                    centroid.PutCoords(sx / count, sy / count);
                return centroid;
            }
        }

        /// <summary>
        /// maxDeviation is ignored in this stub, since its rings hold only straight segments, so
        /// only maxSegmentLength sets where vertices are added; the host's Densify also uses
        /// maxDeviation to bound how far the new segments may stray from curved segments.
        /// </summary>
        public void Densify(double maxSegmentLength, double maxDeviation)
        {
            if (!(maxSegmentLength > 0))
                return;
            foreach (Ring ring in Parts)
            {
                List<XY> v = ring.ClosedVertices();
                List<XY> dense = new List<XY>();
                for (int i = 0; i + 1 < v.Count; i++)
                {
                    int pieces = (int)Math.Ceiling(XY.Distance(v[i], v[i + 1]) / maxSegmentLength);
                    for (int k = 0; k < pieces; k++)
                    {
                        double t = (double)k / pieces;
                        dense.Add(new XY(v[i].X + t * (v[i + 1].X - v[i].X), v[i].Y + t * (v[i + 1].Y - v[i].Y)));
                    }
                }
                if (v.Count > 0)
                    dense.Add(v[v.Count - 1]);
                ring.Vertices.Clear();
                ring.Vertices.AddRange(dense);
            }
        }

        /// <summary>Douglas-Peucker on each ring; a ring that would keep fewer than four vertices stays as it was.</summary>
        public void Generalize(double maxAllowableOffset)
        {
            foreach (Ring ring in Parts)
            {
                List<XY> v = ring.ClosedVertices();
                if (v.Count < 5)
                    continue;
                bool[] keep = new bool[v.Count];
                keep[0] = keep[v.Count - 1] = true;
                // The ring starts and ends at the same vertex, so it is split at its farthest vertex first.
                int far = 1;
                for (int i = 1; i < v.Count - 1; i++)
                    if (XY.Distance(v[0], v[i]) > XY.Distance(v[0], v[far]))
                        far = i;
                keep[far] = true;
                MarkKept(v, 0, far, maxAllowableOffset, keep);
                MarkKept(v, far, v.Count - 1, maxAllowableOffset, keep);
                List<XY> kept = new List<XY>();
                for (int i = 0; i < v.Count; i++)
                    if (keep[i])
                        kept.Add(v[i]);
                if (kept.Count < 4)
                    continue;
                ring.Vertices.Clear();
                ring.Vertices.AddRange(kept);
            }
        }

        private static void MarkKept(List<XY> v, int first, int last, double tolerance, bool[] keep)
        {
            int farthest = -1;
            double maxDistance = tolerance;
            for (int i = first + 1; i < last; i++)
            {
                double d = DistanceToSegment(v[i], v[first], v[last]);
                if (d > maxDistance)
                {
                    maxDistance = d;
                    farthest = i;
                }
            }
            if (farthest < 0)
                return;
            keep[farthest] = true;
            MarkKept(v, first, farthest, tolerance, keep);
            MarkKept(v, farthest, last, tolerance, keep);
        }

        private static double DistanceToSegment(XY p, XY a, XY b)
        {
            double dx = b.X - a.X, dy = b.Y - a.Y;
            double lengthSquared = dx * dx + dy * dy;
            if (lengthSquared == 0)
                return XY.Distance(p, a);
            double t = Math.Max(0, Math.Min(1, ((p.X - a.X) * dx + (p.Y - a.Y) * dy) / lengthSquared));
            return XY.Distance(p, new XY(a.X + t * dx, a.Y + t * dy));
        }

        /// <summary>
        /// Closes every ring, drops repeated vertices and rings without area. Untangling
        /// self-intersections and orienting rings is the host's topology engine and is not done.
        /// </summary>
        public void Simplify()
        {
            foreach (Ring ring in Parts)
            {
                List<XY> v = new List<XY>();
                foreach (XY p in ring.Vertices)
                    if (v.Count == 0 || !v[v.Count - 1].Equals(p))
                        v.Add(p);
                ring.Vertices.Clear();
                ring.Vertices.AddRange(v);
                if (v.Count > 0 && !ring.IsClosed)
                    ring.Vertices.Add(v[0]);
            }
            Parts.RemoveAll(ring => ring.Vertices.Count < 4 || ring.DoubleSignedArea() == 0);
            IsKnownSimple = true;
        }

        /// <summary>Buffering a polygon is the host's topology engine; no caller asks for it.</summary>
        public IGeometry Buffer(double distance)
        {
            throw new NotSupportedException("Buffering a polygon needs the GIS host's topology engine.");
        }

        /// <summary>The straight segments between consecutive vertices of each ring.</summary>
        public IEnumSegment EnumSegments
        {
            get
            {
                List<List<XY>> rings = new List<List<XY>>();
                foreach (Ring ring in Parts)
                    rings.Add(ring.ClosedVertices());
                return new SegmentEnumerator(rings);
            }
        }

        public object Clone()
        {
            Polygon copy = (Polygon)Activator.CreateInstance(GetType());
            foreach (Ring ring in Parts)
                copy.Parts.Add((Ring)ring.Clone());
            copy.SpatialReference = spatialReference;
            copy.IsKnownSimple = IsKnownSimple;
            return copy;
        }

        /// <summary>
        /// Segments handed out by the enumerator carry only their geometry type and no end points
        /// in this stub, unlike the host's line segments, which also give their from and to points.
        /// </summary>
        private sealed class Line : ISegment
        {
            public esriGeometryType GeometryType { get { return esriGeometryType.esriGeometryLine; } }
        }

        private sealed class SegmentEnumerator : IEnumSegment
        {
            private readonly List<List<XY>> rings;
            private int part, segment = -1;

            public SegmentEnumerator(List<List<XY>> rings)
            {
                this.rings = rings;
            }

            public void Next(out ISegment outSegment, ref int outPartIndex, ref int segmentIndex)
            {
                segment++;
                while (part < rings.Count && segment + 1 >= rings[part].Count)
                {
                    part++;
                    segment = 0;
                }
                if (part >= rings.Count)
                {
                    outSegment = null;
                    return;
                }
                outSegment = new Line();
                outPartIndex = part;
                segmentIndex = segment;
            }
        }
    }

    public class PolygonClass : Polygon
    {
    }
}
