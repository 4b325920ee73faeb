/*
 * Builds a WPF 3D scene from binary data files. CreateSurface reads a triangulated net through
 * Netz.NetzEinlesen, which also receives the centering offsets and per-floor levels by reference,
 * and turns each triangle into three unshared mesh vertices with an optional black wire overlay.
 * When isFloor is set it then walks floors 1..zPos and calls the Draw methods. Each Draw method
 * opens one per-floor file named from sDatenpfad and sPos, reads its records with a BinaryReader
 * and adds faces to the same mesh through Utility.CreateRectangleFace, sharing the running index
 * counter passed by ref. Because the Draw methods use fCenterx, fCentery, fzUntenPos and
 * fzObenPos, their coordinates only fit the net once it has been read. The icc counter makes the
 * first call add the line visuals, lights, materials and camera, while later calls clear and
 * refill the same line point lists.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using _3DTools;

namespace _3DNet
{
  /// <summary>
  /// Create a 3D surface plot from an implementation of z = f(x, y).
  /// </summary>
  internal class SimpleSurface
  {
    #region Private/internal instance fields
    public AxisAngleRotation3D RrotX;
    public AxisAngleRotation3D RrotY;
    public AxisAngleRotation3D RrotZ;

    private System.Windows.Media.Color lineColor = System.Windows.Media.Colors.Black;
    private System.Windows.Media.Color surfaceColor = System.Windows.Media.Colors.White;
    /// <summary>
    /// Camera position components. CreateSurface sets them on every call from the larger plan
    /// dimension, but only the first call places the camera and lights from them.
    /// </summary>
    private double xv;
    private double yv;
    private double zv;

    /// <summary>
    /// Scene container. CreateSurface adds the line visuals, lights and camera on its first call,
    /// and adds one more surface visual on every call.
    /// </summary>
    public Viewport3D viewport3d = new Viewport3D();
    /// <summary>
    /// One model shared across calls: each CreateSurface call replaces its Geometry with a freshly
    /// built mesh, while the materials are set on the first call only.
    /// </summary>
    public GeometryModel3D geomod = new GeometryModel3D();
    /// <summary>
    /// Line sets drawn as separate segments from consecutive point pairs. spaceLines1 holds
    /// triangle edges and polygon outlines, spaceLines2 the red axis markers and spaceLines3 the
    /// floor outlines.
    /// </summary>
    public ScreenSpaceLines3D spaceLines1 = new ScreenSpaceLines3D();
    public ScreenSpaceLines3D spaceLines2 = new ScreenSpaceLines3D();
    public ScreenSpaceLines3D spaceLines3 = new ScreenSpaceLines3D();
    public PerspectiveCamera cam = new PerspectiveCamera();

    /// <summary>
    /// Each of these three transforms is built as a 1-degree turn about the y axis;
    /// AxisAngleRotation3D takes its angle in degrees.
    /// </summary>
    public RotateTransform3D Ryyy = new RotateTransform3D(
      new AxisAngleRotation3D(new Vector3D(0.0, 1.0, 0.0), 1.0) );
    public RotateTransform3D Rxxx = new RotateTransform3D(
      new AxisAngleRotation3D(new Vector3D(0.0, 1.0, 0.0), 1.0) );
    public RotateTransform3D Rzzz = new RotateTransform3D(
      new AxisAngleRotation3D(new Vector3D(0.0, 1.0, 0.0), 1.0) );

    /// <summary>
    /// Reset to 1.0 at the start of every CreateSurface call.
    /// </summary>
    public double scaleX;
    public double scaleY;
    public double scaleZ;
    /// <summary>
    /// Built with the default constructor, which scales by 1 on each axis.
    /// </summary>
    public ScaleTransform3D yyy = new ScaleTransform3D();

    #endregion

    #region Construction (none)
    #endregion

    #region Delegate
    /// <summary>
    /// Signature for a callback that maps two coordinates, named x and z, to a 3D point.
    /// </summary>
    public delegate Point3D Function(double x, double z);
    #endregion

    #region Public methods

    /// <summary>
    /// Adds one vertical rectangle per edge record in the floor's EDGE3D file. It rotates the local
    /// segment (0,0)-(laenge,0) by the edge's direction and moves it to the edge start. The shared
    /// height is overwritten with each record's fh, so afterwards it holds the last record's value.
    /// If there are no records, height is left unchanged.
    /// </summary>
    public void DrawEdgeFaces(MeshGeometry3D mesh, ref int icount, ref float height, int iPos)
    {
      float x1, y1, x2, y2, u1, v1, u2, v2, nz, h1, h2;
      double a;
      double edu = 0;
      double edv = 0;

      // With sPos[2] equal to "02", the name becomes sDatenpfad + "SDIR02\EDGE3D.02". sDatenpfad
      // must therefore end with a path separator.
      string sDir = sDatenpfad + @"SDIR" + sPos[iPos] + @"\EDGE3D." + sPos[iPos];

      // A missing file, or any exception while checking for it, makes the method return without
      // touching the mesh or height.
      try
      {
        FileInfo f = new FileInfo(sDir);
        if (!f.Exists)
          return;
      }
      catch { return; }


      // The reads that follow are outside the try. A file shorter than its counts promise makes
      // BinaryReader throw to the caller.
      FileStream fs = new FileStream(sDir, FileMode.Open);
      BinaryReader r = new BinaryReader(fs);


      // Layout: an Int32 group count, then per group a float fh and an Int32 edge count, then
      // eight floats per edge. Loops are 1-based, so a count of 0 reads nothing.
      int itotal = r.ReadInt32();
      for (int ii = 1; ii <= itotal; ++ii)
      {
        float fh = r.ReadSingle();
        int iCount = r.ReadInt32();
        for (int j = 1; j <= iCount; ++j)
        {
          // Subtracting half the center offsets shifts every coordinate the same way as the
          // triangle net in CreateSurface.
          x1 = r.ReadSingle() - fCenterx * 0.5f;
          y1 = r.ReadSingle() - fCentery * 0.5f;
          x2 = r.ReadSingle() - fCenterx * 0.5f;
          y2 = r.ReadSingle() - fCentery * 0.5f;
          // The fifth and sixth floats of each edge record are read only to advance the stream.
          r.ReadSingle();
          r.ReadSingle();
          height = fh;
          // On floor 1 the face hangs from level 0 down by fh. On higher floors it hangs from that
          // floor's fzObenPos down by fh.
          if (iPos == 1)
          {
            h1 = -fh;
            h2 = 0;
          }
          else
          {
            h1 = fzObenPos[iPos] - fh;
            h2 = fzObenPos[iPos];
          }
          // The stored seventh float is replaced below by the direction computed from the
          // endpoints; only laenge from the record is used.
          nz = r.ReadSingle();
          float laenge = r.ReadSingle();

          // Direction of the segment in radians. Atan alone covers only ±π/2, so π is added when x
          // decreases. Example: dx = -1, dy = 1 gives atan(-1) = -π/4, then 3π/4. With dx = 0 the
          // double division gives an infinity and Atan returns ±π/2; if both differences are 0 the
          // result is NaN.
          a = Math.Atan((double)(y2 - y1) / (double)(x2 - x1));
          if ((x2 - x1) < 0)
            a += Math.PI;
          nz = (float)a;


          // Local coordinates along the edge: the start (0,0) and the far end (laenge,0), both on
          // the edge line.
          u1 = 0;
          v1 = 0;
          u2 = laenge;
          v2 = 0;
          // Drehen writes its result into edu/edv, so point1 and point2 reuse the same far-end
          // position at the two heights.
          Drehen(ref edu, ref edv, u1, v1, nz, x1, y1);
          var point0 = new Point3D(edu, edv, h1);
          Drehen(ref edu, ref edv, u2, v2, nz, x1, y1);
          var point1 = new Point3D(edu, edv, h1);
          var point2 = new Point3D(edu, edv, h2);
          Drehen(ref edu, ref edv, u1, v1, nz, x1, y1);
          var point3 = new Point3D(edu, edv, h2);
          // The corners run bottom-start, bottom-end, top-end, top-start, and this order is passed
          // on to CreateRectangleFace.
          Utility.CreateRectangleFace(point0, point1, point2, point3, mesh, ref icount);
        }
      }
      fs.Close();
    }

    /// <summary>
    /// Adds wire outlines only, to spaceLines1, for each polygon record in the floor's POLY3D file.
    /// The mesh and icount parameters are not touched. height is raised to the largest fh read and
    /// is never lowered.
    /// </summary>
    public void DrawPolygonEdges(MeshGeometry3D mesh, ref int icount, ref float height, int iPos)
    {
      string sDir = sDatenpfad + @"SDIR" + sPos[iPos] + @"\POLY3D." + sPos[iPos];
      float fh = 0;
      float x1, y1, x2, y2, x3, y3, x4, y4;
      float h1, h2;
      short inum;

      try
      {
        FileInfo f = new FileInfo(sDir);
        if (!f.Exists)
          return;
      }
      catch { return; }


      FileStream fs = new FileStream(sDir, FileMode.Open);
      BinaryReader r = new BinaryReader(fs);

      // Layout: an Int32 record count, then per record a float fh and an Int16 corner code. Only
      // code 5 is followed by coordinates: eight corner floats and two more that are skipped.
      int itotal = r.ReadInt32();
      for (int ii = 1; ii <= itotal; ++ii)
      {
        fh = r.ReadSingle();
        // Floor 1 spans from -fh to 0. Higher floors span the full storey from fzUntenPos to
        // fzObenPos and ignore fh for placement.
        if (iPos == 1)
        {
          h1 = -fh;
          h2 = 0;
        }
        else
        {
          h1 = fzUntenPos[iPos];
          h2 = fzObenPos[iPos];
        }

        if (fh > height)
          height = fh;

        // A code of 0 skips to the next record. With code 0, nothing more is read for that record.
        inum = r.ReadInt16();
        if (inum == 0) continue;
        if (inum == 5)
        {// 5:4-polygon
          x1 = r.ReadSingle() - fCenterx * 0.5f;
          y1 = r.ReadSingle() - fCentery * 0.5f;
          x2 = r.ReadSingle() - fCenterx * 0.5f;
          y2 = r.ReadSingle() - fCentery * 0.5f;
          x3 = r.ReadSingle() - fCenterx * 0.5f;
          y3 = r.ReadSingle() - fCentery * 0.5f;
          x4 = r.ReadSingle() - fCenterx * 0.5f;
          y4 = r.ReadSingle() - fCentery * 0.5f;
          r.ReadSingle();
          r.ReadSingle();

          // Four side rectangles follow, between corners 1-2, 2-3, 3-4 and 4-1, then the bottom
          // and top quadrilaterals. Each is added as four point pairs, so one polygon adds 48
          // points, or 24 segments.
          var point0 = new Point3D(x1, y1, h1);
          var point1 = new Point3D(x2, y2, h1);
          var point2 = new Point3D(x2, y2, h2);
          var point3 = new Point3D(x1, y1, h2);
          // Points are added in pairs (p0,p1), (p1,p2), (p2,p3), (p3,p0), which closes the
          // rectangle with four separate segments.
          spaceLines1.Points.Add(point0);
          spaceLines1.Points.Add(point1);
          spaceLines1.Points.Add(point1);
          spaceLines1.Points.Add(point2);
          spaceLines1.Points.Add(point2);
          spaceLines1.Points.Add(point3);
          spaceLines1.Points.Add(point3);
          spaceLines1.Points.Add(point0);


          point0 = new Point3D(x2, y2, h1);
          point1 = new Point3D(x3, y3, h1);
          point2 = new Point3D(x3, y3, h2);
          point3 = new Point3D(x2, y2, h2);
          spaceLines1.Points.Add(point0);
          spaceLines1.Points.Add(point1);
          spaceLines1.Points.Add(point1);
          spaceLines1.Points.Add(point2);
          spaceLines1.Points.Add(point2);
          spaceLines1.Points.Add(point3);
          spaceLines1.Points.Add(point3);
          spaceLines1.Points.Add(point0);

          point0 = new Point3D(x4, y4, h1);
          point1 = new Point3D(x3, y3, h1);
          point2 = new Point3D(x3, y3, h2);
          point3 = new Point3D(x4, y4, h2);
          spaceLines1.Points.Add(point0);
          spaceLines1.Points.Add(point1);
          spaceLines1.Points.Add(point1);
          spaceLines1.Points.Add(point2);
          spaceLines1.Points.Add(point2);
          spaceLines1.Points.Add(point3);
          spaceLines1.Points.Add(point3);
          spaceLines1.Points.Add(point0);

          point0 = new Point3D(x4, y4, h1);
          point1 = new Point3D(x1, y1, h1);
          point2 = new Point3D(x1, y1, h2);
          point3 = new Point3D(x4, y4, h2);
          spaceLines1.Points.Add(point0);
          spaceLines1.Points.Add(point1);
          spaceLines1.Points.Add(point1);
          spaceLines1.Points.Add(point2);
          spaceLines1.Points.Add(point2);
          spaceLines1.Points.Add(point3);
          spaceLines1.Points.Add(point3);
          spaceLines1.Points.Add(point0);


          // Outline of the polygon itself at the lower level h1.
          point0 = new Point3D(x1, y1, h1);
          point1 = new Point3D(x2, y2, h1);
          point2 = new Point3D(x3, y3, h1);
          point3 = new Point3D(x4, y4, h1);
          spaceLines1.Points.Add(point0);
          spaceLines1.Points.Add(point1);
          spaceLines1.Points.Add(point1);
          spaceLines1.Points.Add(point2);
          spaceLines1.Points.Add(point2);
          spaceLines1.Points.Add(point3);
          spaceLines1.Points.Add(point3);
          spaceLines1.Points.Add(point0);

          // The same outline at the upper level h2.
          point0 = new Point3D(x1, y1, h2);
          point1 = new Point3D(x2, y2, h2);
          point2 = new Point3D(x3, y3, h2);
          point3 = new Point3D(x4, y4, h2);
          spaceLines1.Points.Add(point0);
          spaceLines1.Points.Add(point1);
          spaceLines1.Points.Add(point1);
          spaceLines1.Points.Add(point2);
          spaceLines1.Points.Add(point2);
          spaceLines1.Points.Add(point3);
          spaceLines1.Points.Add(point3);
          spaceLines1.Points.Add(point0);
        }
      }
      fs.Close();
    }

    /// <summary>
    /// Adds a box per girder from the floor's GIRDERS3D file. The box runs from the start point
    /// along the start-to-end direction for the stored length, spans half the stored width to one
    /// side of that line, and runs from zu up to zo. It adds four side faces and a bottom face at
    /// zu.
    /// </summary>
    public void DrawGirders(MeshGeometry3D mesh, ref int icount, int iPos)
    {
      string sDir = sDatenpfad + @"SDIR" + sPos[iPos] + @"\GIRDERS3D." + sPos[iPos];

      try
      {
        FileInfo f = new FileInfo(sDir);
        if (!f.Exists)
          return;
      }
      catch { return; }

      FileStream fs = new FileStream(sDir, FileMode.Open);
      BinaryReader r = new BinaryReader(fs);

      float xmr, ymr, x2mr, y2mr, bmr, hmr, nzmr, lmr, zu, zo;
      // Sized 9 but only indices 1..4 are used, as the four local corners.
      float[] fx = new float[9];
      float[] fy = new float[9];
      double Px, Py;
      double a;
      double Pz;

      // Layout: an Int16 girder count, then eight floats per girder: start x/y, end x/y, width,
      // height, a value that is overwritten by the computed direction, and length.
      short inumGirders = r.ReadInt16();
      Px = 0;
      Py = 0;

      for (int i = 1; i <= inumGirders; ++i)
      {
        xmr = r.ReadSingle() - fCenterx * 0.5f;
        ymr = r.ReadSingle() - fCentery * 0.5f;
        x2mr = r.ReadSingle() - fCenterx * 0.5f;
        y2mr = r.ReadSingle() - fCentery * 0.5f;
        bmr = r.ReadSingle();
        hmr = r.ReadSingle();
        nzmr = r.ReadSingle();
        lmr = r.ReadSingle();


        // Floor 1 hangs the girder from level 0 down by its height. Higher floors hang it from
        // fzObenPos down by its height.
        if (iPos == 1)
        {
          zu = 0 - hmr;
          zo = 0;
        }
        else
        {
          zu = fzObenPos[iPos] - hmr;
          zo = fzObenPos[iPos];
        }

        // Same direction rule as in DrawEdgeFaces. Example: start (0,0) and end (-2,0) give
        // atan(-0) = 0, then π, pointing along negative x.
        a = Math.Atan((double)(y2mr - ymr) / (double)(x2mr - xmr));
        if ((x2mr - xmr) < 0)
          a += Math.PI;
        nzmr = (float)a;

        // Local rectangle (0,0), (l,0), (l,b/2), (0,b/2). Example: l = 4, b = 0.6 gives a 4 by 0.3
        // footprint on the positive-y side of the local axis.
        fx[1] = 0;
        fy[1] = 0;
        fx[2] = lmr;
        fy[2] = 0;
        fx[3] = lmr;
        fy[3] = 0.5f * bmr;
        fx[4] = 0;
        fy[4] = 0.5f * bmr;

        // Each Drehen call overwrites Px/Py. A point built right after a change of only Pz shares
        // the previous plan position, giving a vertical edge.
        Drehen(ref Px, ref Py, fx[1], fy[1], nzmr, xmr, ymr);
        Pz = zu;
        var point0 = new Point3D(Px, Py, Pz);
        Drehen(ref Px, ref Py, fx[2], fy[2], nzmr, xmr, ymr);
        Pz = zu;
        var point1 = new Point3D(Px, Py, Pz);
        Pz = zo;
        var point2 = new Point3D(Px, Py, Pz);
        Drehen(ref Px, ref Py, fx[1], fy[1], nzmr, xmr, ymr);
        Pz = zo;
        var point3 = new Point3D(Px, Py, Pz);
        Utility.CreateRectangleFace(point0, point1, point2, point3, mesh, ref icount);

        Drehen(ref Px, ref Py, fx[2], fy[2], nzmr, xmr, ymr);
        Pz = zu;
        point0 = new Point3D(Px, Py, Pz);
        Pz = zo;
        point1 = new Point3D(Px, Py, Pz);
        Drehen(ref Px, ref Py, fx[3], fy[3], nzmr, xmr, ymr);
        Pz = zo;
        point2 = new Point3D(Px, Py, Pz);
        Pz = zu;
        point3 = new Point3D(Px, Py, Pz);
        Utility.CreateRectangleFace(point0, point1, point2, point3, mesh, ref icount);

        Drehen(ref Px, ref Py, fx[4], fy[4], nzmr, xmr, ymr);
        Pz = zu;
        point0 = new Point3D(Px, Py, Pz);
        Drehen(ref Px, ref Py, fx[3], fy[3], nzmr, xmr, ymr);
        Pz = zu;
        point1 = new Point3D(Px, Py, Pz);
        Pz = zo;
        point2 = new Point3D(Px, Py, Pz);
        Drehen(ref Px, ref Py, fx[4], fy[4], nzmr, xmr, ymr);
        Pz = zo;
        point3 = new Point3D(Px, Py, Pz);
        Utility.CreateRectangleFace(point0, point1, point2, point3, mesh, ref icount);

        Drehen(ref Px, ref Py, fx[4], fy[4], nzmr, xmr, ymr);
        Pz = zu;
        point0 = new Point3D(Px, Py, Pz);
        Drehen(ref Px, ref Py, fx[1], fy[1], nzmr, xmr, ymr);
        Pz = zu;
        point1 = new Point3D(Px, Py, Pz);
        Pz = zo;
        point2 = new Point3D(Px, Py, Pz);
        Drehen(ref Px, ref Py, fx[4], fy[4], nzmr, xmr, ymr);
        Pz = zo;
        point3 = new Point3D(Px, Py, Pz);
        Utility.CreateRectangleFace(point0, point1, point2, point3, mesh, ref icount);

        // Bottom rectangle at zu through local corners 1..4. No face is built at zo.
        Drehen(ref Px, ref Py, fx[1], fy[1], nzmr, xmr, ymr);
        Pz = zu;
        point0 = new Point3D(Px, Py, Pz);
        Drehen(ref Px, ref Py, fx[2], fy[2], nzmr, xmr, ymr);
        Pz = zu;
        point1 = new Point3D(Px, Py, Pz);
        Drehen(ref Px, ref Py, fx[3], fy[3], nzmr, xmr, ymr);
        Pz = zu;
        point2 = new Point3D(Px, Py, Pz);
        Drehen(ref Px, ref Py, fx[4], fy[4], nzmr, xmr, ymr);
        Pz = zu;
        point3 = new Point3D(Px, Py, Pz);
        Utility.CreateRectangleFace(point0, point1, point2, point3, mesh, ref icount);
      }


      fs.Close();
    }

    /// <summary>
    /// Adds an axis-aligned box per record in the floor's GIRDERPIERS3D file. Each box is centered
    /// on the stored point, is b wide in x and h deep in y, and has four sides, a bottom at z and a
    /// top at zo.
    /// </summary>
    public void DrawGirderPiers(MeshGeometry3D mesh, ref int icount, int iPos)
    {
      string sDir = sDatenpfad + @"SDIR" + sPos[iPos] + @"\GIRDERPIERS3D." + sPos[iPos];

      try
      {
        FileInfo f = new FileInfo(sDir);
        if (!f.Exists)
          return;
      }
      catch { return; }

      FileStream fs = new FileStream(sDir, FileMode.Open);
      BinaryReader r = new BinaryReader(fs);


      float xmr, ymr, b, h, hp, z, zo;
      // Only column 1 and rows 1..4 are used, holding the four footprint corners.
      float[,] fx = new float[5, 2];
      float[,] fy = new float[5, 2];
      double Px, Py;
      double Pz;


      // Layout: an Int16 count, then five floats per record: center x, center y, b, h and hp.
      short inum = r.ReadInt16();

      for (int i = 1; i <= inum; ++i)
      {
        xmr = r.ReadSingle() - fCenterx * 0.5f;
        ymr = r.ReadSingle() - fCentery * 0.5f;
        b = r.ReadSingle();
        h = r.ReadSingle();
        hp = r.ReadSingle();



        // Floor 1 runs from -hp to 0. Higher floors run the full storey from fzUntenPos to
        // fzObenPos, and hp is not used there.
        if (iPos == 1)
        { // unterstes Geschoss
          z = -hp;
          zo = 0;
        }
        else
        { // 2.->  Geschoss
          z = fzUntenPos[iPos];
          zo = fzObenPos[iPos];
        }

        // Corners run counter-clockwise in plan from the lower-left. Example: center (2,3), b = 1,
        // h = 2 gives (1.5,2), (2.5,2), (2.5,4), (1.5,4).
        fx[1, 1] = xmr - 0.5f * b;
        fy[1, 1] = ymr - 0.5f * h;
        fx[2, 1] = xmr + 0.5f * b;
        fy[2, 1] = ymr - 0.5f * h;
        fx[3, 1] = xmr + 0.5f * b;
        fy[3, 1] = ymr + 0.5f * h;
        fx[4, 1] = xmr - 0.5f * b;
        fy[4, 1] = ymr + 0.5f * h;


        // The four side faces pair corners 1-2, 2-3, 3-4 and 4-1, each listed bottom, bottom, top,
        // top.
        Px = fx[1, 1];
        Py = fy[1, 1];
        Pz = z;
        var point0 = new Point3D(Px, Py, Pz);
        Px = fx[2, 1];
        Py = fy[2, 1];
        Pz = z;
        var point1 = new Point3D(Px, Py, Pz);
        Px = fx[2, 1];
        Py = fy[2, 1];
        Pz = zo;
        var point2 = new Point3D(Px, Py, Pz);
        Px = fx[1, 1];
        Py = fy[1, 1];
        Pz = zo;
        var point3 = new Point3D(Px, Py, Pz);
        Utility.CreateRectangleFace(point0, point1, point2, point3, mesh, ref icount);

        Px = fx[2, 1];
        Py = fy[2, 1];
        Pz = z;
        point0 = new Point3D(Px, Py, Pz);
        Px = fx[3, 1];
        Py = fy[3, 1];
        Pz = z;
        point1 = new Point3D(Px, Py, Pz);
        Px = fx[3, 1];
        Py = fy[3, 1];
        Pz = zo;
        point2 = new Point3D(Px, Py, Pz);
        Px = fx[2, 1];
        Py = fy[2, 1];
        Pz = zo;
        point3 = new Point3D(Px, Py, Pz);
        Utility.CreateRectangleFace(point0, point1, point2, point3, mesh, ref icount);

        Px = fx[3, 1];
        Py = fy[3, 1];
        Pz = z;
        point0 = new Point3D(Px, Py, Pz);
        Px = fx[4, 1];
        Py = fy[4, 1];
        Pz = z;
        point1 = new Point3D(Px, Py, Pz);
        Px = fx[4, 1];
        Py = fy[4, 1];
        Pz = zo;
        point2 = new Point3D(Px, Py, Pz);
        Px = fx[3, 1];
        Py = fy[3, 1];
        Pz = zo;
        point3 = new Point3D(Px, Py, Pz);
        Utility.CreateRectangleFace(point0, point1, point2, point3, mesh, ref icount);

        Px = fx[4, 1];
        Py = fy[4, 1];
        Pz = z;
        point0 = new Point3D(Px, Py, Pz);
        Px = fx[1, 1];
        Py = fy[1, 1];
        Pz = z;
        point1 = new Point3D(Px, Py, Pz);
        Px = fx[1, 1];
        Py = fy[1, 1];
        Pz = zo;
        point2 = new Point3D(Px, Py, Pz);
        Px = fx[4, 1];
        Py = fy[4, 1];
        Pz = zo;
        point3 = new Point3D(Px, Py, Pz);
        Utility.CreateRectangleFace(point0, point1, point2, point3, mesh, ref icount);

        // Bottom face at z, then the top face at zo below, both in corner order 1-2-3-4.
        Px = fx[1, 1];
        Py = fy[1, 1];
        Pz = z;
        point0 = new Point3D(Px, Py, Pz);
        Px = fx[2, 1];
        Py = fy[2, 1];
        Pz = z;
        point1 = new Point3D(Px, Py, Pz);
        Px = fx[3, 1];
        Py = fy[3, 1];
        Pz = z;
        point2 = new Point3D(Px, Py, Pz);
        Px = fx[4, 1];
        Py = fy[4, 1];
        Pz = z;
        point3 = new Point3D(Px, Py, Pz);
        Utility.CreateRectangleFace(point0, point1, point2, point3, mesh, ref icount);

        Px = fx[1, 1];
        Py = fy[1, 1];
        point0 = new Point3D(Px, Py, zo);
        Px = fx[2, 1];
        Py = fy[2, 1];
        point1 = new Point3D(Px, Py, zo);
        Px = fx[3, 1];
        Py = fy[3, 1];
        point2 = new Point3D(Px, Py, zo);
        Px = fx[4, 1];
        Py = fy[4, 1];
        point3 = new Point3D(Px, Py, zo);
        Utility.CreateRectangleFace(point0, point1, point2, point3, mesh, ref icount);
      }
      fs.Close();
    }

    /// <summary>
    /// Like DrawGirderPiers, but it reads the floor's PIERS3D file, shrinks the footprint and
    /// reports the tallest pier through height.
    /// </summary>
    public void DrawPiers(MeshGeometry3D mesh, ref int icount, ref float height, int iPos)
    {
      string sDir = sDatenpfad + @"SDIR" + sPos[iPos] + @"\PIERS3D." + sPos[iPos];
      // height is set to -1 before the file check. A missing file therefore still leaves -1, which
      // CreateSurface reads as "no piers".
      height = -1;

      try
      {
        FileInfo f = new FileInfo(sDir);
        if (!f.Exists)
          return;
      }
      catch { return; }

      FileStream fs = new FileStream(sDir, FileMode.Open);
      BinaryReader r = new BinaryReader(fs);


      float xmr, ymr, b0, h0, hp, z, zo;
      float[,] fx = new float[5, 2];
      float[,] fy = new float[5, 2];
      double Px, Py;
      double Pz;


      short inum = r.ReadInt16();

      for (int i = 1; i <= inum; ++i)
      {
        xmr = r.ReadSingle() - fCenterx * 0.5f;
        ymr = r.ReadSingle() - fCentery * 0.5f;
        // Both footprint sizes are reduced by 0.5 before halving. Example: a stored width of 1.5
        // gives b0 = 1.0, so the corners sit at xmr ± 0.5.
        b0 = r.ReadSingle() - 0.5f;
        h0 = r.ReadSingle() - 0.5f;
        hp = r.ReadSingle();
        // Keeps the largest hp over all records. Any record with hp above -1 replaces the initial
        // -1.
        if (hp > height)
          height = hp;



        // Floor 1 uses the pier height hp below level 0. Higher floors use the storey bounds.
        if (iPos == 1)
        { // unterstes Geschoss
          z = -hp;
          zo = 0;
        }
        else
        { // 2.->  Geschoss
          z = fzUntenPos[iPos];
          zo = fzObenPos[iPos];
        }


        // Horizontale Flaeche
        fx[1, 1] = xmr - 0.5f * b0;
        fy[1, 1] = ymr - 0.5f * h0;
        fx[2, 1] = xmr + 0.5f * b0;
        fy[2, 1] = ymr - 0.5f * h0;
        fx[3, 1] = xmr + 0.5f * b0;
        fy[3, 1] = ymr + 0.5f * h0;
        fx[4, 1] = xmr - 0.5f * b0;
        fy[4, 1] = ymr + 0.5f * h0;


        // Side faces 1-2, 2-3, 3-4 and 4-1 follow, each bottom, bottom, top, top, then the bottom
        // at z and the top at zo.
        Px = fx[1, 1];
        Py = fy[1, 1];
        Pz = z;
        var point0 = new Point3D(Px, Py, Pz);
        Px = fx[2, 1];
        Py = fy[2, 1];
        Pz = z;
        var point1 = new Point3D(Px, Py, Pz);
        Px = fx[2, 1];
        Py = fy[2, 1];
        Pz = zo;
        var point2 = new Point3D(Px, Py, Pz);
        Px = fx[1, 1];
        Py = fy[1, 1];
        Pz = zo;
        var point3 = new Point3D(Px, Py, Pz);

        

        Utility.CreateRectangleFace(point0, point1, point2, point3, mesh, ref icount);


        Px = fx[2, 1];
        Py = fy[2, 1];
        Pz = z;
        point0 = new Point3D(Px, Py, Pz);
        Px = fx[3, 1];
        Py = fy[3, 1];
        Pz = z;
        point1 = new Point3D(Px, Py, Pz);
        Px = fx[3, 1];
        Py = fy[3, 1];
        Pz = zo;
        point2 = new Point3D(Px, Py, Pz);
        Px = fx[2, 1];
        Py = fy[2, 1];
        Pz = zo;
        point3 = new Point3D(Px, Py, Pz);
        Utility.CreateRectangleFace(point0, point1, point2, point3, mesh, ref icount);

        Px = fx[3, 1];
        Py = fy[3, 1];
        Pz = z;
        point0 = new Point3D(Px, Py, Pz);
        Px = fx[4, 1];
        Py = fy[4, 1];
        Pz = z;
        point1 = new Point3D(Px, Py, Pz);
        Px = fx[4, 1];
        Py = fy[4, 1];
        Pz = zo;
        point2 = new Point3D(Px, Py, Pz);
        Px = fx[3, 1];
        Py = fy[3, 1];
        Pz = zo;
        point3 = new Point3D(Px, Py, Pz);
        Utility.CreateRectangleFace(point0, point1, point2, point3, mesh, ref icount);

        Px = fx[4, 1];
        Py = fy[4, 1];
        Pz = z;
        point0 = new Point3D(Px, Py, Pz);
        Px = fx[1, 1];
        Py = fy[1, 1];
        Pz = z;
        point1 = new Point3D(Px, Py, Pz);
        Px = fx[1, 1];
        Py = fy[1, 1];
        Pz = zo;
        point2 = new Point3D(Px, Py, Pz);
        Px = fx[4, 1];
        Py = fy[4, 1];
        Pz = zo;
        point3 = new Point3D(Px, Py, Pz);
        Utility.CreateRectangleFace(point0, point1, point2, point3, mesh, ref icount);

        Px = fx[1, 1];
        Py = fy[1, 1];
        Pz = z;
        point0 = new Point3D(Px, Py, Pz);
        Px = fx[2, 1];
        Py = fy[2, 1];
        Pz = z;
        point1 = new Point3D(Px, Py, Pz);
        Px = fx[3, 1];
        Py = fy[3, 1];
        Pz = z;
        point2= new Point3D(Px, Py, Pz);
        Px = fx[4, 1];
        Py = fy[4, 1];
        Pz = z;
        point3 = new Point3D(Px, Py, Pz);
        Utility.CreateRectangleFace(point0, point1, point2, point3, mesh, ref icount);


        Px = fx[1, 1];
        Py = fy[1, 1];
        point0 = new Point3D(Px, Py, zo);
        Px = fx[2, 1];
        Py = fy[2, 1];
        point1 = new Point3D(Px, Py, zo);
        Px = fx[3, 1];
        Py = fy[3, 1];
        point2 = new Point3D(Px, Py, zo);
        Px = fx[4, 1];
        Py = fy[4, 1];
        point3 = new Point3D(Px, Py, zo);
        Utility.CreateRectangleFace(point0, point1, point2, point3, mesh, ref icount);
      }
      fs.Close();
    }

    /// <summary>
    /// Adds an axis-aligned box per record in the floor's PIEREDGE3D file. Each box has the stored
    /// center and plan sizes, four sides, a bottom and a top.
    /// </summary>
    public void DrawPiersExtended(MeshGeometry3D mesh, ref int icount, int iPos)
    {
      string sDir = sDatenpfad + @"SDIR" + sPos[iPos] + @"\PIEREDGE3D." + sPos[iPos];

      try
      {
        FileInfo f = new FileInfo(sDir);
        if (!f.Exists)
          return;
      }
      catch { return; }

      FileStream fs = new FileStream(sDir, FileMode.Open);
      BinaryReader r = new BinaryReader(fs);


      // Layout: an Int32 count, then five floats per record: center x, center y, x size, y size
      // and height.
      int itotal = r.ReadInt32();

      float x0, y0, x1, y1, x2, y2, x3, y3, x4, y4, nx0, ny0, nz0, z, zo;
      double Px, Py;
      double Pz;

      for (int ii = 1; ii <= itotal; ++ii)
      {
        x0 = r.ReadSingle();
        x0 -= fCenterx * 0.5f;
        y0 = r.ReadSingle();
        y0 -= fCentery * 0.5f;
        nx0 = r.ReadSingle();
        ny0 = r.ReadSingle();
        nz0 = r.ReadSingle();
        // On floor 1 the box hangs from 0 down by the stored height. Higher floors use the storey
        // bounds.
        if (iPos == 1)
        {
          z = -nz0;
          zo = 0;
        }
        else
        {
          z = fzUntenPos[iPos];
          zo = fzObenPos[iPos];
        }
        // Example: center (0,0) with sizes 2 and 1 gives corners (-1,-0.5), (1,-0.5), (1,0.5),
        // (-1,0.5).
        x1 = x0 - 0.5f * nx0;
        y1 = y0 - 0.5f * ny0;
        x2 = x0 + 0.5f * nx0;
        y2 = y0 - 0.5f * ny0;
        x3 = x0 + 0.5f * nx0;
        y3 = y0 + 0.5f * ny0;
        x4 = x0 - 0.5f * nx0;
        y4 = y0 + 0.5f * ny0;

        Px = x1;
        Py = y1;
        Pz = z;
        var point0 = new Point3D(Px, Py, Pz);
        Px = x2;
        Py = y2;
        Pz = z;
        var point1 = new Point3D(Px, Py, Pz);
        Px = x2;
        Py = y2;
        Pz = zo;
        var point2 = new Point3D(Px, Py, Pz);
        Px = x1;
        Py = y1;
        Pz = zo;
        var point3 = new Point3D(Px, Py, Pz);
        Utility.CreateRectangleFace(point0, point1, point2, point3, mesh, ref icount);

        Px = x2;
        Py = y2;
        Pz = z;
        point0 = new Point3D(Px, Py, Pz);
        Px = x3;
        Py = y3;
        Pz = z;
        point1 = new Point3D(Px, Py, Pz);
        Px = x3;
        Py = y3;
        Pz = zo;
        point2 = new Point3D(Px, Py, Pz);
        Px = x2;
        Py = y2;
        Pz = zo;
        point3 = new Point3D(Px, Py, Pz);
        Utility.CreateRectangleFace(point0, point1, point2, point3, mesh, ref icount);

        Px = x3;
        Py = y3;
        Pz = z;
        point0 = new Point3D(Px, Py, Pz);
        Px = x4;
        Py = y4;
        Pz = z;
        point1 = new Point3D(Px, Py, Pz);
        Px = x4;
        Py = y4;
        Pz = zo;
        point2 = new Point3D(Px, Py, Pz);
        Px = x3;
        Py = y3;
        Pz = zo;
        point3 = new Point3D(Px, Py, Pz);
        Utility.CreateRectangleFace(point0, point1, point2, point3, mesh, ref icount);

        Px = x4;
        Py = y4;
        Pz = z;
        point0 = new Point3D(Px, Py, Pz);
        Px = x1;
        Py = y1;
        Pz = z;
        point1 = new Point3D(Px, Py, Pz);
        Px = x1;
        Py = y1;
        Pz = zo;
        point2 = new Point3D(Px, Py, Pz);
        Px = x4;
        Py = y4;
        Pz = zo;
        point3 = new Point3D(Px, Py, Pz);
        Utility.CreateRectangleFace(point0, point1, point2, point3, mesh, ref icount);

        Px = x1;
        Py = y1;
        Pz = z;
        point0= new Point3D(Px, Py, Pz);
        Px = x2;
        Py = y2;
        Pz = z;
        point1 = new Point3D(Px, Py, Pz);
        Px = x3;
        Py = y3;
        Pz = z;
        point2 = new Point3D(Px, Py, Pz);
        Px = x4;
        Py = y4;
        Pz = z;
        point3 = new Point3D(Px, Py, Pz);
        Utility.CreateRectangleFace(point0, point1, point2, point3, mesh, ref icount);

        // The top uses the same plan corners 1, 2, 3, 4 in the same order as the bottom face; only
        // the variable names run 7 down to 4.
        Px = x1;
        Py = y1;
        var point7 = new Point3D(Px, Py, zo);
        Px = x2;
        Py = y2;
        var point6 = new Point3D(Px, Py, zo);
        Px = x3;
        Py = y3;
        var point5 = new Point3D(Px, Py, zo);
        Px = x4;
        Py = y4;
        var point4 = new Point3D(Px, Py, zo);
        Utility.CreateRectangleFace(point7, point6, point5, point4, mesh, ref icount);
      }
      fs.Close();
    }

    /// <summary>
    /// Adds a six-faced prism per wall record in the floor's SUPGRAF3D file. The prism is built on
    /// four arbitrary plan corners, so walls need not be axis-aligned or rectangular.
    /// </summary>
    public void DrawWalls(MeshGeometry3D mesh, ref int icount, int iPos)
    {
      string sDir = sDatenpfad + @"SDIR" + sPos[iPos] + @"\SUPGRAF3D." + sPos[iPos];

      try
      {
        FileInfo f = new FileInfo(sDir);
        if (!f.Exists)
          return;
      }
      catch { return; }

      FileStream fs = new FileStream(sDir, FileMode.Open);
      BinaryReader r = new BinaryReader(fs);


      // This height is local to the method and only sets the floor-1 depth; it does not feed back
      // into CreateSurface.
      float x1, y1, x2, y2, x3, y3, x4, y4, height,
                z, zo;

      // Layout: an Int16 count, then nine floats per wall: four corner x/y pairs and a height.
      int itotal = r.ReadInt16();
      for (int k = 1; k <= itotal; ++k)
      {
        x1 = r.ReadSingle() - fCenterx * 0.5f;
        y1 = r.ReadSingle() - fCentery * 0.5f;
        x2 = r.ReadSingle() - fCenterx * 0.5f;
        y2 = r.ReadSingle() - fCentery * 0.5f;
        x3 = r.ReadSingle() - fCenterx * 0.5f;
        y3 = r.ReadSingle() - fCentery * 0.5f;
        x4 = r.ReadSingle() - fCenterx * 0.5f;
        y4 = r.ReadSingle() - fCentery * 0.5f;
        height = r.ReadSingle();

        // Floor 1 runs from -height to 0. Higher floors use fzUntenPos to fzObenPos.
        if (iPos == 1)
        { // unterstes Geschoss
          z = -height;
          zo = 0;
        }
        else
        {
          z = fzUntenPos[iPos];
          zo = fzObenPos[iPos];
        }

        double Px, Py;

        //  Fläche aussen:

        Px = x1;
        Py = y1;
        var point0 = new Point3D(Px, Py, z);

        Px = x2;
        Py = y2;
        var point1 = new Point3D(Px, Py, z);

        Px = x2;
        Py = y2;
        var point2 = new Point3D(Px, Py, zo);

        Px = x1;
        Py = y1;
        var point3 = new Point3D(Px, Py, zo);
        // Side through corners 1 and 2, listed bottom, bottom, top, top.
        Utility.CreateRectangleFace(point0, point1, point2, point3, mesh, ref icount);

        //  Fläche links:

        Px = x2;
        Py = y2;
        point0 = new Point3D(Px, Py, z);

        Px = x2;
        Py = y2;
        point1 = new Point3D(Px, Py, zo);

        Px = x3;
        Py = y3;
        point2 = new Point3D(Px, Py, zo);

        Px = x3;
        Py = y3;
        point3 = new Point3D(Px, Py, z);
        // Side through corners 2 and 3, listed bottom, top, top, bottom. This is a different
        // winding from the other three sides, so CreateRectangleFace receives it in the opposite
        // rotation.
        Utility.CreateRectangleFace(point0, point1, point2, point3, mesh, ref icount);

        //  Fläche innen:

        Px = x4;
        Py = y4;
        point0 = new Point3D(Px, Py, z);

        Px = x3;
        Py = y3;
        point1 = new Point3D(Px, Py, z);

        Px = x3;
        Py = y3;
        point2 = new Point3D(Px, Py, zo);

        Px = x4;
        Py = y4;
        point3 = new Point3D(Px, Py, zo);
        Utility.CreateRectangleFace(point0, point1, point2, point3, mesh, ref icount);

        //  Fläche rechts:

        Px = x4;
        Py = y4;
        point0 = new Point3D(Px, Py, z);

        Px = x1;
        Py = y1;
        point1 = new Point3D(Px, Py, z);

        Px = x1;
        Py = y1;
        point2 = new Point3D(Px, Py, zo);

        Px = x4;
        Py = y4;
        point3 = new Point3D(Px, Py, zo);
        Utility.CreateRectangleFace(point0, point1, point2, point3, mesh, ref icount);

        //  untere Fläche:

        Px = x1;
        Py = y1;
        point0 = new Point3D(Px, Py, z);

        Px = x2;
        Py = y2;
        point1 = new Point3D(Px, Py, z);

        Px = x3;
        Py = y3;
        point2 = new Point3D(Px, Py, z);

        Px = x4;
        Py = y4;
        point3 = new Point3D(Px, Py, z);
        // Bottom face at z, then the top face at zo, both through corners 1-2-3-4.
        Utility.CreateRectangleFace(point0, point1, point2, point3, mesh, ref icount);

        //  obere Fläche:

        Px = x1;
        Py = y1;
        point0 = new Point3D(Px, Py, zo);

        Px = x2;
        Py = y2;
        point1 = new Point3D(Px, Py, zo);

        Px = x3;
        Py = y3;
        point2 = new Point3D(Px, Py, zo);

        Px = x4;
        Py = y4;
        point3 = new Point3D(Px, Py, zo);
        Utility.CreateRectangleFace(point0, point1, point2, point3, mesh, ref icount);
      }
      fs.Close();
    }

    /// <summary>
    /// Rebuilds the whole surface for floors 1..zPos. The triangle net and optional wire overlay
    /// come first. For floors it then adds the per-floor solids, then the outlines and axis
    /// markers. Finally it assigns the mesh and, on the first call, the materials, lights and
    /// camera.
    /// </summary>
    public void CreateSurface(int zPos)
    {
      double Px, Py, Pz;
      short isatz = 0, lines = 0, pointsx = 0;
      float fLaenge = 0, fBreite = 0;
      float height = 0;

      // icc counts calls. Several steps below run only when it is 1, and the line lists are
      // cleared only when it is greater than 1.
      ++icc;

      scaleZ = scaleX = scaleY = 1.0;

      // A new Netz is created on every call, so its isAddedNodesU flag belongs to this call's net
      // object only.
      Netz Decke = new Netz();

      // The offsets, plan sizes, title, basement-plate flag and the per-floor height and level
      // arrays are passed by reference so the call can fill them. Everything below relies on them.
      Decke.NetzEinlesen(ref isatz, ref lines, ref pointsx, ref Decke.NetzInfoArray, ref Decke.Tri, ref Decke.iTriangles,
                          ref Decke.iTrianglesPos, ref Decke.wval, ref Decke.Node, ref Decke.NodeU, ref Decke.iNodesU, ref fLaenge, ref fBreite,
                          ref fCenterx, ref fCentery, sDatenpfad, sPos, sValue, sSatz,
                          sLF, sScale, ref sTitel, isFloor, ref isBodenplatte, zPos, ref fhPos, ref fzUntenPos, ref fzObenPos);

      // A fresh mesh per call; icount tracks the next vertex index and is shared by reference with
      // every Draw method.
      MeshGeometry3D mesh = new MeshGeometry3D();
      mesh.TriangleIndices = new Int32Collection();
      int icount = 0;
      
      // Clearing keeps the line sets from accumulating the previous call's points, because the
      // same ScreenSpaceLines3D objects stay in the viewport.
      if (icc > 1)
      {
        spaceLines1.Points.Clear();
        spaceLines2.Points.Clear();
        spaceLines3.Points.Clear();
      }


      // weil nur der Boden bzw. die unterste Deckenebene sichtbar sein soll.
      if (!isUntergeschoss)
      {
        // Triangles are 1-based. Each gets three new positions with consecutive indices, so
        // neighbouring triangles do not share vertices.
        for (int i = 1; i <= Decke.iTriangles; ++i)
        {
          // Finds the floor of triangle i from the cumulative per-floor triangle counts. Example:
          // counts 10 and 6 with i = 12: ich reaches 10 on floor 1, 12 > 10, then 16 on floor 2,
          // so floor 2's fzObenPos is used.
          if (isFloor)
          {
            int ik = 0;
            float ich = 0;

            while (i > ich)
            {
              ++ik;
              ich += Decke.iTrianglesPos[ik];
            }
            height = fzObenPos[ik];
          }

          // Plan position of the corner, shifted by half the center offsets. The Draw methods
          // apply the same shift.
          Px = Decke.Node[Decke.Tri[i].nodeA].x - 0.5 * fCenterx;
          Py = Decke.Node[Decke.Tri[i].nodeA].y - 0.5 * fCentery;
          // Floors are drawn flat at their level. Otherwise z is the node's value from wval, which
          // gives the surface its relief.
          if (isFloor)
            Pz = height;
          else
            Pz = Decke.wval[Decke.Tri[i].nodeA];

          // The index added equals the position count before this Add, so index and position stay
          // in step.
          mesh.TriangleIndices.Add(icount++);
          mesh.Positions.Add(new Point3D(Px, Py, Pz));

          // Wire points are added only when the mesh overlay is on and sValue is not "X".
          if (isMesh && sValue != "X")
            spaceLines1.Points.Add(new Point3D(Px, Py, Pz));

          Px = Decke.Node[Decke.Tri[i].nodeB].x - 0.5 * fCenterx;
          Py = Decke.Node[Decke.Tri[i].nodeB].y - 0.5 * fCentery;
          if (isFloor)
            Pz = height;
          else
            Pz = Decke.wval[Decke.Tri[i].nodeB];

          mesh.TriangleIndices.Add(icount++);
          mesh.Positions.Add(new Point3D(Px, Py, Pz));

          // Each pair of points is one line, so this corner ends one edge and starts the next.
          if (isMesh && sValue != "X")
          {
            spaceLines1.Points.Add(new Point3D(Px, Py, Pz));
            spaceLines1.Points.Add(new Point3D(Px, Py, Pz));
          }

          Px = Decke.Node[Decke.Tri[i].nodeC].x - 0.5 * fCenterx;
          Py = Decke.Node[Decke.Tri[i].nodeC].y - 0.5 * fCentery;
          if (isFloor)
            Pz = height;
          else
            Pz = Decke.wval[Decke.Tri[i].nodeC];

          mesh.TriangleIndices.Add(icount++);
          mesh.Positions.Add(new Point3D(Px, Py, Pz));

          // Each pair of points is one line, so this corner ends one edge and starts the next.
          if (isMesh && sValue != "X")
          {
            spaceLines1.Points.Add(new Point3D(Px, Py, Pz));
            spaceLines1.Points.Add(new Point3D(Px, Py, Pz));
          }

          // Randlinie für Mesh
          Px = Decke.Node[Decke.Tri[i].nodeA].x - 0.5 * fCenterx;
          // Corner A is added again as the end of the third edge, so each triangle contributes
          // A,B, B,C, C,A: six points, three segments.
          Py = Decke.Node[Decke.Tri[i].nodeA].y - 0.5 * fCentery;
          if (isFloor)
            Pz = height;
          else
            Pz = Decke.wval[Decke.Tri[i].nodeA];

          if (isMesh && sValue != "X")
                        spaceLines1.Points.Add(new Point3D(Px, Py, Pz));
            }
        }

      // Per-floor solids. height1 carries between the Draw calls, and height ends up taken from
      // the last floor processed.
      if (isFloor)
      {
        height = 0;
        float height1 = 0;
        // loop durch die Geschosse
        for (int i = 1; i <= zPos; ++i)
        {
          // DrawPolygonEdges raises height1 to its largest fh, and that value seeds height for
          // this floor.
          DrawPolygonEdges(mesh, ref icount, ref height1, i);
          height = height1;

          if (!isUntergeschoss)
            DrawEdgeFaces(mesh, ref icount, ref height1, i);

          DrawWalls(mesh, ref icount, i);
          // DrawPiers first resets height1 to -1, then raises it to the tallest pier. A floor
          // without a pier file therefore leaves -1.
          DrawPiers(mesh, ref icount, ref height1, i);

          // Falls back to the pier height only when the polygon step gave 0 and pier data existed.
          if (height == 0 && height1 > -1)
            height = height1;

          DrawPiersExtended(mesh, ref icount, i);
          DrawGirders(mesh, ref icount, i);
          DrawGirderPiers(mesh, ref icount, i);
      }

      }


      // The black overlay visual is added once; later calls only refill its points.
      if (isMesh)
      {

        spaceLines1.Color = System.Windows.Media.Colors.Black;
        spaceLines1.Thickness = 1;
        if (icc == 1)
          viewport3d.Children.Add(spaceLines1);
      }

      // Closed outline of each floor's boundary nodes, drawn at that floor's fzObenPos.
      if (!isUntergeschoss)
      {
        float z;
        int j;
        int iStartU = 0;

        for (int i = 1; i <= zPos; ++i)
        {
          z = fzObenPos[i];

          // iStartU is the offset of this floor's nodes in the shared NodeU list. Example: counts
          // 4 and 3 give nodes 1..4 for floor 1 and 5..7 for floor 2.
          for (j = 1 + iStartU; j <= iStartU + Decke.iNodesUPos[i]; ++j)
          {
            spaceLines3.Points.Add(new Point3D(Decke.NodeU[j].x - 0.5f * fCenterx,
                      Decke.NodeU[j].y - 0.5f * fCentery, z));
            // Each pair of points is one line, so every node after the first also starts the next.
            if (j > 1 + iStartU)
              spaceLines3.Points.Add(spaceLines3.Points[spaceLines3.Points.Count - 1]);
          }
          // Returning to the floor's first node closes the outline. Example: nodes N1, N2, N3 give
          // N1, N2, N2, N3, N3, N1, which is three segments.
          spaceLines3.Points.Add(new Point3D(Decke.NodeU[1 + iStartU].x - 0.5f * fCenterx,
                                        Decke.NodeU[1 + iStartU].y - 0.5f * fCentery, z));
          iStartU += Decke.iNodesUPos[i];
        }

        spaceLines3.Color = System.Windows.Media.Colors.Black;
        spaceLines3.Thickness = 1;
        // The flag and the try guard the single add. Any exception from adding the visual is
        // ignored.
        if (!Decke.isAddedNodesU)
        {
          try
          {
            viewport3d.Children.Add(spaceLines3);
          }
          catch { }
          Decke.isAddedNodesU = true;
        }
      }

      // Red markers, 3 units long, along +x, +y and +z, starting at the same shifted origin as the
      // net.
      spaceLines2.Points.Add(new Point3D(0 - 0.5f * fCenterx, -0.5 * fCentery, 0));
      spaceLines2.Points.Add(new Point3D(3 - 0.5f * fCenterx, -0.5 * fCentery, 0));
      spaceLines2.Points.Add(new Point3D(0 - 0.5f * fCenterx, -0.5 * fCentery, 0));
      spaceLines2.Points.Add(new Point3D(0 - 0.5f * fCenterx, 0 - 0.5f * fCentery, 0));
      spaceLines2.Points.Add(new Point3D(0 - 0.5f * fCenterx, 3 - 0.5f * fCentery, 0));
      spaceLines2.Points.Add(new Point3D(0 - 0.5f * fCenterx, 0 - 0.5f * fCentery, 0));
      spaceLines2.Points.Add(new Point3D(0 - 0.5f * fCenterx, 0 - 0.5f * fCentery, 0));
      spaceLines2.Points.Add(new Point3D(0 - 0.5f * fCenterx, 0 - 0.5f * fCentery, 3));
      spaceLines2.Points.Add(new Point3D(0 - 0.5f * fCenterx, 0 - 0.5f * fCentery, 0));

      spaceLines2.Color = System.Windows.Media.Colors.Red;
      spaceLines2.Thickness = 1.0;
      if (icc == 1)
      {
        viewport3d.Children.Add(spaceLines2);
      }

      // Basement view: only floor 1's boundary is outlined, at -height, the depth gathered in the
      // floor loop.
      if (isUntergeschoss)
      {
        for (int i = 1; i <= Decke.iNodesUPos[1]; ++i)
        {
          spaceLines3.Points.Add(new Point3D(Decke.NodeU[i].x - 0.5f * fCenterx,
            Decke.NodeU[i].y - 0.5f * fCentery, -height));
          if (i > 1)
            spaceLines3.Points.Add(spaceLines3.Points[spaceLines3.Points.Count - 1]);
        }
        spaceLines3.Points.Add(new Point3D(Decke.NodeU[1].x - 0.5f * fCenterx,
            Decke.NodeU[1].y - 0.5f * fCentery, -height));

        spaceLines3.Color = System.Windows.Media.Colors.Black;
        spaceLines3.Thickness = 1.0;

        if (!Decke.isAddedNodesU)
        {
          try
          {
            viewport3d.Children.Add(spaceLines3);
          }
          catch { }
          Decke.isAddedNodesU = true;
        }
      }

      // The mesh replaces the model's geometry on every call; any materials set on the first call
      // are kept.
      geomod.Geometry = mesh;

      if (icc == 1)
      {
        geomod.Material = new DiffuseMaterial(Brushes.LightSkyBlue);
        geomod.BackMaterial = new DiffuseMaterial(Brushes.LightBlue);
      }

      // A new visual holding geomod is added on every call.
      ModelVisual3D modelsurface = new ModelVisual3D();
      modelsurface.Content = geomod;
      viewport3d.Children.Add(modelsurface);


      float fmax;

      // The camera distance scales with the larger of the two plan dimensions.
      if (fLaenge > fBreite)
        fmax = fLaenge;
      else
        fmax = fBreite;

      // Example: fmax = 10 gives camera coordinates (-38.4, -48.4, 31.4).
      xv = -3.84f * fmax;
      yv = -4.84f * fmax;
      zv = 3.14f * fmax;

      // Lights and camera are created only on the first call, so later calls keep the first plan
      // size's framing.
      if (icc == 1)
      {
        ModelVisual3D cmodel;
        cmodel = new ModelVisual3D();
        // Content is assigned again below, so each of these visuals ends up holding only the
        // directional light.
        cmodel.Content = new AmbientLight(Colors.White);

        // With fmax = 10 this is (19.2, 24.2, -43.96), shining downward. The second light uses +zv
        // and shines upward, which lights the underside.
        Vector3D v = new Vector3D(-xv * 0.5, -yv * 0.5, -zv * 1.4);
        cmodel.Content = new DirectionalLight(Colors.White, v);

        viewport3d.Children.Add(cmodel);


        cmodel = new ModelVisual3D();
        cmodel.Content = new AmbientLight(Colors.White);
        v = new Vector3D(-xv * 0.5, -yv * 0.5, zv * 1.4);
        cmodel.Content = new DirectionalLight(Colors.White, v);

        viewport3d.Children.Add(cmodel);
        // The camera sits at (xv, yv, zv) with z up and a 20-degree field of view. Its look
        // direction is shifted by the full center offsets.
        cam = new PerspectiveCamera(new Point3D(xv, yv, zv),
                         new Vector3D(-xv + fCenterx, -yv + fCentery, -zv),
                         new Vector3D(0, 0, 1),
                         20 /* width in degrees */);
        viewport3d.Camera = cam;
      }
    }

    /// <summary>
    /// Rotates the local point (x, y) by winkel radians about the origin, then translates it by
    /// (ax, ay). Example: (2, 0), winkel = π/2, (ax, ay) = (1, 1) gives (1, 3).
    /// </summary>
    public void Drehen(ref double Px, ref double Py, float x, float y, float winkel, float ax, float ay)
    {
      double c = Math.Cos(winkel);
      double s = Math.Sin(winkel);
      Px = c * x - s * y + ax;
      Py = s * x + c * y + ay;
    }

    #endregion


    #region Properties

    public Viewport3D Viewport3d
    {
      get { return viewport3d; }
      set { viewport3d = value; }
    }

    public string[] sArg = new string[10];
    public int iArgs;
    /// <summary>
    /// Plan offsets filled by the net reader. Every plan coordinate in this class is shifted by
    /// half of these values.
    /// </summary>
    public float fCenterx;
    public float fCentery;
    public string sTitel;
    /// <summary>
    /// Number of CreateSurface calls so far; steps that must happen once are tied to the value 1.
    /// </summary>
    private int icc = 0;
    /// <summary>
    /// isMesh turns on the wire overlay. isFloor draws flat floor levels plus the per-floor solids.
    /// isUntergeschoss drops the triangle net, the edge faces and the per-floor outlines in favour
    /// of the basement outline.
    /// </summary>
    public bool isMesh;
    public bool isFloor;
    public bool isMeshIsDefault;
    public bool isUntergeschoss;
    public bool isBodenplatte;
    /// <summary>
    /// Prefix for every data file name. Each Draw method appends "SDIR", the floor's sPos entry and
    /// a file name.
    /// </summary>
    public string sDatenpfad;
    public string sValue;
    public string sLF;
    public string sSatz;
    public string sScale;

    /// <summary>
    /// Indexed by floor number from 1, so index 0 is not used by the code shown. fzUntenPos and
    /// fzObenPos hold each floor's lower and upper level, and sPos the floor's name suffix.
    /// </summary>
    public float[] fhPos = new float[11];
    public float[] fzUntenPos = new float[11];
    public float[] fzObenPos = new float[11];
    public string[] sPos = new string[11];
    #endregion


  }
}
