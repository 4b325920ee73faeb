/*
 * Builds WPF 3D content for flat quadrilaterals. One CreateRectangleFace overload draws a quad
 * straight into a Viewport3D together with a light. The other appends a quad's two triangles to a
 * shared MeshGeometry3D, so many faces end up in one mesh. CreateWireframe traces the same four
 * corners as screen-space lines, and GetNormalize maps a point into the cube from -1 to 1 using
 * the given data ranges.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using _3DTools;

namespace _3DNet
{
    //---------------------------------------------------------------------------------------------
    // Hilfsfunktionen zur Erzeugung und Darstellung von 3D Objekten.
    //---------------------------------------------------------------------------------------------
    public class Utility
    {
        //-----------------------------------------------------------------------------------------
        // Erzeugung und Darstellung von einem 2-dim. Rechteck im 3-dim. Raum mit dem
        // gegebenen Viewport "viewport" aus rechtseitiger Sicht.
        //-----------------------------------------------------------------------------------------
        public static void CreateRectangleFace(Point3D p0, Point3D p1, Point3D p2, Point3D p3,
                                               System.Windows.Media.Color surfaceColor,
                                               System.Windows.Controls.Viewport3D viewport,
                                               double xv, double yv, double zv)
        {
            // The corners must be given in order around the quad. The indices below split it along
            // the diagonal p0–p2 into triangles (0,1,2) and (2,3,0), both wound the same way.
            MeshGeometry3D mesh1 = new MeshGeometry3D();
            mesh1.Positions.Add(p0);
            mesh1.Positions.Add(p1);
            mesh1.Positions.Add(p2);
            mesh1.Positions.Add(p3);

            mesh1.TriangleIndices.Add(0);
            mesh1.TriangleIndices.Add(1);
            mesh1.TriangleIndices.Add(2);
            mesh1.TriangleIndices.Add(2);
            mesh1.TriangleIndices.Add(3);
            mesh1.TriangleIndices.Add(0);

            SolidColorBrush brush1 = new SolidColorBrush();
            brush1.Color = surfaceColor;

            Material material1 = new DiffuseMaterial(brush1);
            GeometryModel3D gm1 = new GeometryModel3D(mesh1, material1);
            gm1.BackMaterial = new DiffuseMaterial(Brushes.LightBlue);

            ModelVisual3D visual2 = new ModelVisual3D();
            visual2.Content = new AmbientLight(Colors.White);

            // The light points against the given view direction, with the z part weighted more;
            // for xv = yv = zv = 1 it becomes (-0.5, -0.5, -1.4).
            Vector3D v1 = new Vector3D(-xv * 0.5, -yv * 0.5, -zv * 1.4);

            visual2.Content = new DirectionalLight(Colors.White, v1);

            viewport.Children.Add(visual2);

            ModelVisual3D visual3 = new ModelVisual3D();
            visual3.Content = gm1;
            viewport.Children.Add(visual3);
        }

        //-----------------------------------------------------------------------------------------
        // Erzeugung eines 2-dim. Rechteck im 3-dim. Raum.
        //-----------------------------------------------------------------------------------------
        public static void CreateRectangleFace(Point3D p0, Point3D p1, Point3D p2, Point3D p3,
                                               MeshGeometry3D mesh, ref int icount)
        {
            // On entry icount must equal mesh.Positions.Count, since the indices refer to the four
            // positions added next. iAnfang keeps the first index to close the second triangle.
            int iAnfang = icount;

            mesh.Positions.Add(p0);
            mesh.Positions.Add(p1);
            mesh.Positions.Add(p2);
            mesh.Positions.Add(p3);
            
            // With icount = 8 on entry the indices become 8, 9, 10, 10, 11, 8, and icount leaves
            // as 12, ready for the next quad.
            mesh.TriangleIndices.Add(icount++);
            mesh.TriangleIndices.Add(icount++);
            mesh.TriangleIndices.Add(icount);
            mesh.TriangleIndices.Add(icount++);
            mesh.TriangleIndices.Add(icount++);
            mesh.TriangleIndices.Add(iAnfang);
        }

        //-----------------------------------------------------------------------------------------
        // Erzeugung und Darstellung der Umrißlinien im 3D Raum.
        //-----------------------------------------------------------------------------------------
        public static void CreateWireframe(Point3D p0, Point3D p1, Point3D p2, Point3D p3,
                                           System.Windows.Media.Color lineColor,
                                           System.Windows.Controls.Viewport3D viewport)
        {
            // Consecutive point pairs form separate segments, so each edge lists both its ends and
            // the fourth pair closes the outline back to p0.
            ScreenSpaceLines3D lines = new ScreenSpaceLines3D();

            lines.Points.Add(p0);
            lines.Points.Add(p1);

            lines.Points.Add(p1);
            lines.Points.Add(p2);

            lines.Points.Add(p2);
            lines.Points.Add(p3);

            lines.Points.Add(p3);
            lines.Points.Add(p0);

            lines.Color = lineColor;
            lines.Thickness = 2;

            viewport.Children.Add(lines);
        }

        //-----------------------------------------------------------------------------------------
        // Normalisiert die Koordinaten der 2D Rechtecke im 3D Raum so, daß diese
        // in den Bereich -1 bis 1 transformiert werden.
        //-----------------------------------------------------------------------------------------
        public static Point3D GetNormalize(Point3D pt,
                                           double xmin, double xmax,
                                           double ymin, double ymax,
                                           double zmin, double zmax)
        {
            // Each axis is mapped linearly so that min goes to -1 and max to 1; x = 5 with xmin =
            // 0 and xmax = 10 gives 0. If min equals max, the division yields infinity or NaN.
            pt.X = -1 + 2 * (pt.X - xmin) / (xmax - xmin);
            pt.Y = -1 + 2 * (pt.Y - ymin) / (ymax - ymin);
            pt.Z = -1 + 2 * (pt.Z - zmin) / (zmax - zmin);

            // Point3D is a struct, so pt is a copy and the new value reaches the caller only
            // through this return.
            return pt;
        }
    }
}
