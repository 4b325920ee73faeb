/*
 * Stand-in for 3DTools' ScreenSpaceLines3D, a library that no package registry serves. It holds
 * only what 3DNet calls. Each consecutive pair of Points is one segment, drawn as two crossed thin
 * bands in Color, so that it shows from every side. The bands are Thickness × 0.02 model units
 * wide, about Thickness pixels at the distance from which 3DNet's camera looks at a plate, and not
 * kept at a fixed width on the screen. A change of Points, Color or Thickness redraws them once the
 * dispatcher is free, so that a run of Add calls builds the mesh only once.
 */
using System;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using System.Windows.Threading;

namespace _3DTools
{
    public class ScreenSpaceLines3D : ModelVisual3D
    {
        private const double BandWidthPerThickness = 0.02;
        private Point3DCollection points;
        private Color color = Colors.Black;
        private double thickness = 1;
        private bool isRedrawPending;

        public ScreenSpaceLines3D()
        {
            Points = new Point3DCollection();
        }

        public Point3DCollection Points
        {
            get { return points; }
            set
            {
                if (points != null)
                {
                    points.Changed -= OnChanged;
                }

                points = value;
                points.Changed += OnChanged;
                OnChanged(this, EventArgs.Empty);
            }
        }

        public Color Color
        {
            get { return color; }
            set { color = value; OnChanged(this, EventArgs.Empty); }
        }

        public double Thickness
        {
            get { return thickness; }
            set { thickness = value; OnChanged(this, EventArgs.Empty); }
        }

        private void OnChanged(object sender, EventArgs e)
        {
            if (!isRedrawPending)
            {
                isRedrawPending = true;
                Dispatcher.BeginInvoke(DispatcherPriority.Render, new Action(Redraw));
            }
        }

        private void Redraw()
        {
            isRedrawPending = false;
            MeshGeometry3D mesh = new MeshGeometry3D();
            double halfWidth = 0.5 * thickness * BandWidthPerThickness;

            for (int i = 0; i + 1 < points.Count; i += 2)
            {
                Vector3D direction = points[i + 1] - points[i];

                if (direction.Length == 0)
                {
                    continue;
                }

                // One band lies across the segment and the z axis, the other across both; a
                // vertical segment takes the x axis instead of z.
                Vector3D across = Vector3D.CrossProduct(direction, new Vector3D(0, 0, 1));

                if (across.Length < 1e-9 * direction.Length)
                {
                    across = Vector3D.CrossProduct(direction, new Vector3D(1, 0, 0));
                }

                Vector3D upright = Vector3D.CrossProduct(direction, across);
                across.Normalize();
                upright.Normalize();
                AddBand(mesh, points[i], points[i + 1], across * halfWidth);
                AddBand(mesh, points[i], points[i + 1], upright * halfWidth);
            }

            Material material = new DiffuseMaterial(new SolidColorBrush(color));
            GeometryModel3D model = new GeometryModel3D(mesh, material);
            model.BackMaterial = material;
            Content = model;
        }

        private static void AddBand(MeshGeometry3D mesh, Point3D start, Point3D end, Vector3D offset)
        {
            int first = mesh.Positions.Count;
            mesh.Positions.Add(start - offset);
            mesh.Positions.Add(end - offset);
            mesh.Positions.Add(end + offset);
            mesh.Positions.Add(start + offset);

            foreach (int corner in new[] { 0, 1, 2, 2, 3, 0 })
            {
                mesh.TriangleIndices.Add(first + corner);
            }
        }
    }
}
