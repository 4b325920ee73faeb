/*
 * Loads the mesh, result and outline data of one or more stacked plate positions from their SDIR
 * directories and returns everything through the ref parameters of NetzEinlesen. For a result view
 * it reads the node grid from PVI, triangulates the grid, takes one value per node from the result
 * file into wval and reads node coordinates from SP3D. For the floor view it instead reads the
 * TRIANG node and element files of every position, numbering nodes one after another and stacking
 * the positions by thickness. Both paths then read the plate extent from EXTENSIO and the outline
 * nodes of all positions from PGRAND. Arrays are indexed from 1, and positions run from 1 to zPos,
 * at most 10.
 */
using System;
using System.Windows.Media.Media3D;
using System.IO;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;

namespace _3DNet
{
    //---------------------------------------------------------------------------------------------
    // Knoten und Dreiecke des Netzes
    //---------------------------------------------------------------------------------------------
    public struct Nodes
    {
        public float x;
        public float y;
    }

    public struct Triangle
    {
        public int nodeA;
        public int nodeB;
        public int nodeC;
    }

    //---------------------------------------------------------------------------------------------
    // Struktur zur Speicherung der Netzdaten
    //---------------------------------------------------------------------------------------------
    public class Netz
    {
        public short[,] NetzInfoArray;
        public short[] iTrianglesPos = new short[11];
        public short[] iNodesUPos = new short[11];
        public Nodes[] Node;
        public Nodes[] NodeU;
        public Triangle[] Tri;
        public short iTriangles;
        public int iLine;
        public float[] wval;
        public short iNodesU;
        public bool isAddedNodesU;

        //-----------------------------------------------------------------------------------------
        public Netz()
        {
        }

        //-----------------------------------------------------------------------------------------
        // Funktion zur Bereitstellung der Netzdaten
        //-----------------------------------------------------------------------------------------
        public void NetzEinlesen(ref short isatz,               // Einträge pro Datensatz
                                 ref short lines,               // Anzahl der Zeilen
                                 ref short pointsx,             // Anzahl der Spalten
                                 ref short[,] Ninfo,            // Knoteninfoarray
                                 ref Triangle[] Tri,            // Dreiecke
                                 ref short iTriangles,          // Anzahl Dreiecke insgesamt
                                 ref short[] iTrianglesPos,     // Anzahl Dreiecke pro Position
                                 ref float[] wval,              // Werteliste
                                 ref Nodes[] Node,              // Knotenliste
                                 ref Nodes[] NodeU,             // Umrandungsknoten
                                 ref short iNodesU,             // Anzahl Umrandungsknoten
                                 ref float fLaenge,             // Platte x-Länge
                                 ref float fBreite,             // Platte y-Breite
                                 ref float fCenterx,            // Koordinatenzentrum x
                                 ref float fCentery,            // Koordinatenzentrum y
                                 string sDatenpfad,             // Startpfad
                                 string[] sPos,                 // Stapelpositionen
                                 string sValue,                 // Typ des Auswertungswertes
                                 string sSatz,                  // Kennung des Datensatzes
                                 string sLF,                    // Nummer Lastfall
                                 string sScale,                 // Skalierungsfaktor
                                 ref string sTitel,             // Programmtitel
                                 bool isFloor,                  // Flag zur Betrachtung der Sohle
                                 ref bool isBodenplatte,        // Flag Bodenplatte
                                 int zPos,                      // Anzahl Positionen
                                ref float[] fhPos,              // Dicke der Einzelplatten
                                ref float[] fzUntenPos,         // Box unten
                                ref float[] fzObenPos          // Box oben
                                )
        {
            // The ref parameters named like the fields (Node, NodeU, Tri, iTriangles,
            // iTrianglesPos, wval, iNodesU) hide those fields, so this method fills the caller's
            // variables, not this Netz. Ninfo must be allocated by the caller with at least
            // lines+1 rows and pointsx+1 columns, as the PVI grid is written into it. An early
            // return leaves the outputs set so far as they are.
            float fx, fy;
            // Every result value is multiplied by this fixed factor and by the user factor from
            // sScale to give a drawing height.
            float gValueScale = 0.03f;
            float gScale = 1.0f;

            //-------------------------------------------------------------------------------------
            // Pfade der Dateien pro Position
            //-------------------------------------------------------------------------------------
            string[] sPVIPfad = new string[11];
            // Paths for positions 1 to zPos; index 0 is never set. sDatenpfad must end with a
            // backslash, since "SDIR" is appended directly. Example: root R, position 12 and sSatz
            // 1 give the SP3D path R followed by SDIR12\SP3D1.12.
            string[] sSP3DPfad = new string[11];
            string[] sExtPfad = new string[11];
            string[] sTrPfad = new string[11];
            string[] sElePfad = new string[11];
            string[] sNUPfad = new string[11];
            string[] sBoPfad = new string[11];
            string[] sWaPfad = new string[11];

            for (int k = 1; k <= zPos; k++)
            {
                sPVIPfad[k] = sDatenpfad + "SDIR" + sPos[k] + "\\" + "PVI." + sSatz;
                sSP3DPfad[k] = sDatenpfad + "SDIR" + sPos[k] + "\\" +
                                      "SP3D" + sSatz + "." + sPos[k];
                sExtPfad[k] = sDatenpfad + "SDIR" + sPos[k] + "\\" + "EXTENSIO." + sPos[k];
                sTrPfad[k] = sDatenpfad + "SDIR" + sPos[k] + "\\" + "TRIANG.POLY";
                sElePfad[k] = sDatenpfad + "SDIR" + sPos[k] + "\\" + "TRIANG.ELE";
                sNUPfad[k] = sDatenpfad + "SDIR" + sPos[k] + "\\" + "PGRAND." + sPos[k];
                sBoPfad[k] = sDatenpfad + "SDIR" + sPos[k] + "\\" + "BODENTOG." + sPos[k];
                sWaPfad[k] = sDatenpfad + "SDIR" + sPos[k] + "\\" + "WANDH." + sPos[k];
            }

            sTitel = "Position " + sPos[1] + " LF " + sLF;
            
            // 3DNET1.TXT is rewritten from scratch at each stage, so it holds only the last stage
            // marker reached.
            using (StreamWriter outputFile = new StreamWriter(sDatenpfad + "SDIR" + sPos[1] + "\\" +
                                                              "3DNET1.TXT"))
            {
                outputFile.WriteLine("NetzEinlesen");
                outputFile.WriteLine("\n");
                outputFile.Close();
            }

            // Fixed capacities: up to 14000 mesh nodes and 300 outline nodes over all positions,
            // as index 0 is not used.
            Node = new Nodes[14001];
            NodeU = new Nodes[301];
            // Convert.ToSingle parses with the current culture, so the decimal separator in sScale
            // must match it.
            gScale = Convert.ToSingle(sScale);

            //--------------------------------------------------------------------------------------
            // Pfad der Ergebnisdatei; beim Typ "X" gibt es keine
            //-------------------------------------------------------------------------------------- 
            string[] sDirPath = new string[11];
            sDirPath[1] = string.Empty;

            // Type X shows only the mesh. The result, PVI and SP3D files are neither checked nor
            // read here, and lines, pointsx and Ninfo keep whatever the caller passed.
            if (sValue == "X")
            {
                //----------------------------------------------------------------------------------
                // Nur die Netzdaten prüfen (keine Ergebnisdatei)
                //----------------------------------------------------------------------------------
                if (new System.IO.FileInfo(sTrPfad[1]).Exists == false)
                {
                    MessageBox.Show("Der file " + sTrPfad[1] + " fehlt! Platte neu diskretisieren!");
                    return;
                }

                if (new System.IO.FileInfo(sNUPfad[1]).Exists == false)
                {
                    MessageBox.Show("Der file " + sNUPfad[1] + " fehlt! Platte neu diskretisieren!");
                    return;
                }

                // A BODENTOG file for the first position marks the plate as a floor slab; its
                // absence is not an error.
                if (new System.IO.FileInfo(sBoPfad[1]).Exists == false)
                {
                    isBodenplatte = false;
                }
                else
                {
                    isBodenplatte = true;
                }

                if (new System.IO.FileInfo(sWaPfad[1]).Exists == false)
                {
                    MessageBox.Show("Der file " + sWaPfad[1] + " fehlt! Platte neu diskretisieren!");
                    return;
                }
            }
            else
            {
                //----------------------------------------------------------------------------------
                // Auswahl der Ergebnisdatei und des Titels
                //----------------------------------------------------------------------------------
                if (sValue == "W")
                {
                    // The result file name is the type letter, sSatz, a literal 0 and the load
                    // case, with the position as extension: sSatz 1, sLF 3 and position 12 give
                    // W103.12.
                    sDirPath[1] = sDatenpfad + "SDIR" + sPos[1] + "\\" + "W" + sSatz + "0" + sLF + "." + sPos[1];
                    sTitel = sTitel + " Durchbiegung";
                }
                else if (sValue == "MXX" || sValue == "MYY" || sValue == "MXY")
                {
                    // All three moment components come from the same M file, and all three shear
                    // components from the same Q file. Only the field read from each node's record
                    // differs.
                    sDirPath[1] = sDatenpfad + "SDIR" + sPos[1] + "\\" + "M" + sSatz + "0" + sLF + "." + sPos[1];

                    if (sValue == "MXX")
                    {
                        sTitel = sTitel + " Momente mxx";
                    }
                    else if (sValue == "MYY")
                    {
                        sTitel = sTitel + " Momente myy";
                    }
                    else if (sValue == "MXY")
                    {
                        sTitel = sTitel + " Momente mxy";
                    }
                }
                else if (sValue == "QX" || sValue == "QY" || sValue == "QN")
                {
                    sDirPath[1] = sDatenpfad + "SDIR" + sPos[1] + "\\" + "Q" + sSatz + "0" + sLF + "." + sPos[1];

                    if (sValue == "QX")
                    {
                        sTitel = sTitel + " Querkräfte qx";
                    }
                    else if (sValue == "QY")
                    {
                        sTitel = sTitel + " Querkräfte qy";
                    }
                    else if (sValue == "QN")
                    {
                        sTitel = sTitel + " Querkräfte qn";
                    }
                }

                //------------------------------------------------------------------------------
                // Prüfung auf Existenz der Pfade und Files
                //------------------------------------------------------------------------------
                if (new System.IO.FileInfo(sPVIPfad[1]).Exists == false)
                {
                    MessageBox.Show("Der file " + sPVIPfad[1] + " fehlt!");
                    return;
                }

                if (new System.IO.FileInfo(sDirPath[1]).Exists == false)
                {
                    MessageBox.Show("Der file " + sDirPath[1] + " fehlt!");
                    return;
                }

                if (new System.IO.FileInfo(sSP3DPfad[1]).Exists == false)
                {
                    MessageBox.Show("Der file " + sSP3DPfad[1] + " fehlt! Netz von " +
                                    "Spannungspunkten neu erzeugen!");
                    return;
                }

                // These checks cover only the first position. In the floor loop, the WANDH and
                // TRIANG files of further positions are opened without a check, and a missing one
                // throws FileNotFoundException.
                if (new System.IO.FileInfo(sTrPfad[1]).Exists == false)
                {
                    MessageBox.Show("Der file " + sTrPfad[1] + " fehlt! Platte neu diskretisieren!");
                    return;
                }

                if (new System.IO.FileInfo(sNUPfad[1]).Exists == false)
                {
                    MessageBox.Show("Der file " + sNUPfad[1] + " fehlt! Platte neu diskretisieren!");
                    return;
                }

                if (new System.IO.FileInfo(sBoPfad[1]).Exists == false)
                {
                    isBodenplatte = false;
                }
                else
                {
                    isBodenplatte = true;
                }

                if (new System.IO.FileInfo(sWaPfad[1]).Exists == false)
                {
                    MessageBox.Show("Der file " + sWaPfad[1] + " fehlt! Platte neu diskretisieren!");
                    return;
                }

                //--------------------------------------------------------------------------------
                // Knoteninfoarray aus der PVI-Datei einlesen
                //--------------------------------------------------------------------------------
                FileStream myPVIStream = new FileStream(sPVIPfad[1], FileMode.Open);
                BinaryReader myPVIReader = new BinaryReader(myPVIStream);
                // PVI starts with three Int16 values: entries per record, grid rows and grid
                // columns. Then come rows × columns Int16 node numbers, stored row by row, where 0
                // marks a grid point without a node.
                isatz = myPVIReader.ReadInt16();
                lines = myPVIReader.ReadInt16();
                pointsx = myPVIReader.ReadInt16();
                NetzInfoArray = new short[lines + 1, pointsx + 1];

                for (int i = 1; i <= lines; i++)
                {
                    for (int j = 1; j <= pointsx; j++)
                    {
                        Ninfo[i, j] = myPVIReader.ReadInt16();
                    }
                }

                myPVIStream.Close();
            }

            using (StreamWriter outputFile = new StreamWriter(sDatenpfad + "SDIR" + sPos[1] + "\\" +
                                                              "3DNET1.TXT"))
            {
                outputFile.WriteLine("Nach LBY");
                outputFile.WriteLine("\n");
                outputFile.Close();
            }

            //-------------------------------------------------------------------------------------
            // Konstruktion der Dreiecke
            //--------------------------------------------------------------------------------------
            iTriangles = 0;

            // The floor view does not use the PVI grid; it builds triangles from the TRIANG files
            // of every stacked position, after iTriangles was reset to 0.
            if (isFloor == true)
            {
                //----------------------------------------------------------------------------------
                // Im Falle der Ansicht der Sohle werden die Dreiecke aus den TRIANG-Dateien
                // gelesen. Alle Positionen folgen übereinander.
                //----------------------------------------------------------------------------------
                int iStart = 0;
                // Room for 999 triangles to start with, since slot 0 is unused; each position's
                // element file makes room for its own triangles below.
                Tri = new Triangle[1000];               // Dreiecksfelder
                short isum = 0;
                float fhPosSum = 0;

                for (int k = 1; k <= zPos; k++)
                {
                    //------------------------------------------------------------------------------
                    // Aktuelle Daten pro Position
                    //------------------------------------------------------------------------------
                    iTrianglesPos[k] = 0;
                    isum = 0;

                    //------------------------------------------------------------------------------
                    // Auslesen der Gesamtdicke
                    //------------------------------------------------------------------------------
                    FileStream myWandStream = new FileStream(sWaPfad[k], FileMode.Open);
                    BinaryReader myWandReader = new BinaryReader(myWandStream);
                    // The first Single in WANDH is the thickness of that position's plate.
                    fhPos[k] = myWandReader.ReadSingle();
                    myWandStream.Close();

                    //------------------------------------------------------------------------------
                    // fzUntenPos und fzObenPos einzeln berechnen
                    //------------------------------------------------------------------------------
                    // Position 1's box hangs below height 0; each further box stands on the one
                    // below it and is as high as its own thickness.
                    if (k > 1)
                        fhPosSum = fhPosSum + fhPos[k];
                    fzUntenPos[k] = fhPosSum - fhPos[k];
                    fzObenPos[k] = fhPosSum;

                    string[] content4 = File.ReadAllLines(sTrPfad[k]);
                    CultureInfo enUS = new CultureInfo("en-US");
                    string[] words1 = content4[0].Split(' ');
                    int imax1 = Int32.Parse(words1[0]);

                    for (int i = 1; i <= imax1; i++)
                    {
                        words1 = content4[i].Split(' ');
                        // iStart is the number of nodes of earlier positions, so each position's
                        // nodes follow the previous one's in Node.
                        Node[iStart + i].x = float.Parse(words1[1], enUS);
                        Node[iStart + i].y = float.Parse(words1[2], enUS);
                    }

                    // The first node is copied behind the last. The next position starts writing
                    // at that slot, so the copy remains only for the last position.
                    Node[iStart + imax1 + 1].x = Node[iStart + 1].x;
                    Node[iStart + imax1 + 1].y = Node[iStart + 1].y;

                    //------------------------------------------------------------------------------
                    // Einlesen der Dreiecksdaten pro Position
                    //------------------------------------------------------------------------------
                    string[] content5 = File.ReadAllLines(sElePfad[k]);
                    words1 = content5[0].Split(' ');
                    int imax2 = Int32.Parse(words1[0]);
                    Array.Resize(ref Tri, Math.Max(Tri.Length, iTriangles + imax2 + 1));

                    for (int i = 1; i <= imax2; i++)
                    {
                        words1 = content5[i].Split(' ');
                        iTriangles++;
                        isum++;
                        // Corner indices are shifted to count from 1 and offset by iStart; with
                        // iStart 50, file index 0 becomes node 51.
                        Tri[iTriangles].nodeA = Int32.Parse(words1[1]) + 1 + iStart;
                        Tri[iTriangles].nodeB = Int32.Parse(words1[2]) + 1 + iStart;
                        Tri[iTriangles].nodeC = Int32.Parse(words1[3]) + 1 + iStart;

                        //--------------------------------------------------------------------------
                        // Entartete Dreiecke verwerfen
                        //--------------------------------------------------------------------------
                        if (Tri[iTriangles].nodeA == Tri[iTriangles].nodeB)
                        {
                            // A triangle with two equal corners is dropped by stepping both
                            // counters back, so the next element overwrites its slot.
                            iTriangles--;
                            isum--;
                        }
                        else if (Tri[iTriangles].nodeA == Tri[iTriangles].nodeC)
                        {
                            iTriangles--;
                            isum--;
                        }
                        else if (Tri[iTriangles].nodeB == Tri[iTriangles].nodeC)
                        {
                            iTriangles--;
                            isum--;
                        }
                    }

                    // Position k's triangles occupy the run in Tri right after those of earlier
                    // positions, and this is its length.
                    iTrianglesPos[k] = isum;
                    iStart += imax1;
                }
            }
            else
            {
                //----------------------------------------------------------------------------------
                // Die Läufe durchlaufen das Knoteninfoarray; Null-Knoten ergeben
                // keine Dreiecke.
                //----------------------------------------------------------------------------------
                Tri = new Triangle[(lines + 1) * (pointsx + 1) * 2];

                // Each grid point (i, j) whose right neighbour also has a node forms one triangle
                // with the row below and one with the row above, so two per grid point is enough
                // room. Below, it prefers (i+1, j+1), then (i+1, j), then (i+1, j-1); above, it
                // prefers (i-1, j), then (i-1, j+1). In a full grid each cell gets two triangles
                // split along the diagonal from (i, j) to (i+1, j+1).
                for (int i = 1; i <= lines; i++)
                {
                    for (int j = 1; j <= pointsx - 1; j++)
                    {
                        // Row i+1 must exist, so the last row forms no triangle below.
                        if (i < lines && Ninfo[i, j] > 0 && Ninfo[i, j + 1] > 0)
                        {
                            if (Ninfo[i + 1, j + 1] > 0)
                            {
                                iTriangles++;
                                Tri[iTriangles].nodeA = Ninfo[i, j];
                                Tri[iTriangles].nodeB = Ninfo[i, j + 1];
                                Tri[iTriangles].nodeC = Ninfo[i + 1, j + 1];
                            }
                            else if (Ninfo[i + 1, j] > 0)
                            {
                                iTriangles++;
                                Tri[iTriangles].nodeA = Ninfo[i, j];
                                Tri[iTriangles].nodeB = Ninfo[i, j + 1];
                                Tri[iTriangles].nodeC = Ninfo[i + 1, j];
                            }
                            else if (Ninfo[i + 1, j + 1] > 0)
                            {
                                iTriangles++;
                                Tri[iTriangles].nodeA = Ninfo[i, j];
                                Tri[iTriangles].nodeB = Ninfo[i, j + 1];
                                Tri[iTriangles].nodeC = Ninfo[i + 1, j + 1];
                            }
                            else if (Ninfo[i + 1, j - 1] > 0 && j - 1 > 0)
                            {
                                iTriangles++;
                                Tri[iTriangles].nodeA = Ninfo[i, j];
                                Tri[iTriangles].nodeB = Ninfo[i, j + 1];
                                Tri[iTriangles].nodeC = Ninfo[i + 1, j - 1];
                            }
                        }

                        // Row 1 has no row above.
                        if (i != 1 && Ninfo[i, j] > 0 && Ninfo[i, j + 1] > 0)
                        {
                            if (Ninfo[i - 1, j] > 0)
                            {
                                iTriangles++;
                                Tri[iTriangles].nodeA = Ninfo[i - 1, j];
                                Tri[iTriangles].nodeB = Ninfo[i, j + 1];
                                Tri[iTriangles].nodeC = Ninfo[i, j];
                            }
                            else if (Ninfo[i - 1, j + 1] > 0)
                            {
                                iTriangles++;
                                Tri[iTriangles].nodeA = Ninfo[i - 1, j + 1];
                                Tri[iTriangles].nodeB = Ninfo[i, j + 1];
                                Tri[iTriangles].nodeC = Ninfo[i, j];
                            }
                        }
                    }
                }

                //--------------------------------------------------------------------------------------
                // Ergebnisdatei einlesen
                //--------------------------------------------------------------------------------------
                if (new System.IO.FileInfo(sDirPath[1]).Exists == false)
                {
                    MessageBox.Show("Der file " + sDirPath[1] + " fehlt!");
                    return;
                }

                FileStream myStrStream = new FileStream(sDirPath[1], FileMode.Open);
                BinaryReader myStrReader = new BinaryReader(myStrStream);
                // wval is indexed by node number; entries of nodes not in the grid stay 0.
                wval = new float[14001];

                for (int i = 1; i <= lines; i++)
                {
                    for (int j = 1; j <= pointsx; j++)
                    {
                        if (Ninfo[i, j] != 0)
                        {
                            if (sValue == "W")
                            {
                                // W and Q files store four Singles (16 bytes) per node and M files
                                // seven (28 bytes), with node n starting at (n-1) times the record
                                // size. Node 3 in a W file therefore starts at byte 32.
                                myStrReader.BaseStream.Seek((Ninfo[i, j] - 1) *
                                                            4 * 4, SeekOrigin.Begin);
                                myStrReader.ReadSingle();
                                fx = myStrReader.ReadSingle();
                                // W uses the second Single, multiplied by 1000, negated and
                                // scaled: 0.002 at scale 1 gives -0.002 × 1000 × 0.03 = -0.06.
                                wval[Ninfo[i, j]] = -fx * 1000.0f * gValueScale *
                                                     gScale;
                                myStrReader.ReadSingle();
                                myStrReader.ReadSingle();
                            }
                            else if (sValue == "MXX")
                            {
                                myStrReader.BaseStream.Seek((Ninfo[i, j] - 1) *
                                                            7 * 4, SeekOrigin.Begin);
                                // MXX is the third Single, MYY the fourth and MXY the second of
                                // the seven. All are negated and multiplied by 0.03 × gScale, so
                                // 10 becomes -0.3 at scale 1.
                                myStrReader.ReadSingle();
                                myStrReader.ReadSingle();
                                fx = myStrReader.ReadSingle();
                                wval[Ninfo[i, j]] = -fx * gValueScale * gScale;
                            }
                            else if (sValue == "MYY")
                            {
                                myStrReader.BaseStream.Seek((Ninfo[i, j] - 1) *
                                                            7 * 4, SeekOrigin.Begin);
                                myStrReader.ReadSingle();
                                myStrReader.ReadSingle();
                                myStrReader.ReadSingle();
                                fx = myStrReader.ReadSingle();
                                wval[Ninfo[i, j]] = -fx * gValueScale * gScale;
                            }
                            else if (sValue == "MXY")
                            {
                                myStrReader.BaseStream.Seek((Ninfo[i, j] - 1) *
                                                            7 * 4, SeekOrigin.Begin);
                                myStrReader.ReadSingle();
                                fx = myStrReader.ReadSingle();
                                wval[Ninfo[i, j]] = -fx * gValueScale * gScale;
                            }
                            else if (sValue == "QX")
                            {
                                myStrReader.BaseStream.Seek((Ninfo[i, j] - 1) *
                                                            4 * 4, SeekOrigin.Begin);
                                // QX is the second Single and QY the third of the node's four.
                                myStrReader.ReadSingle();
                                fx = myStrReader.ReadSingle();
                                wval[Ninfo[i, j]] = -fx * gValueScale * gScale;
                            }
                            else if (sValue == "QY")
                            {
                                myStrReader.BaseStream.Seek((Ninfo[i, j] - 1) *
                                                            4 * 4, SeekOrigin.Begin);
                                myStrReader.ReadSingle();
                                myStrReader.ReadSingle();
                                fx = myStrReader.ReadSingle();
                                wval[Ninfo[i, j]] = -fx * gValueScale * gScale;
                            }
                            else if (sValue == "QN")
                            {
                                myStrReader.BaseStream.Seek((Ninfo[i, j] - 1) *
                                                            4 * 4, SeekOrigin.Begin);
                                myStrReader.ReadSingle();
                                fy = myStrReader.ReadSingle();
                                float fz = myStrReader.ReadSingle();
                                // QN is the length of the vector made of the second and third
                                // Singles: 3 and 4 give 5, drawn as -0.15 at scale 1.
                                fx = (float)Math.Sqrt(Math.Pow(fy, 2) + Math.Pow(fz, 2));
                                wval[Ninfo[i, j]] = -fx * gValueScale * gScale;
                            }
                        }
                    }
                }

                myStrStream.Close();
            }

            using (StreamWriter outputFile = new StreamWriter(sDatenpfad + "SDIR" + sPos[1] + "\\" +
                                                                "3DNET1.TXT"))
            {
                outputFile.WriteLine("Nach Konstruktion der Dreiecke");
                outputFile.WriteLine("\n");
                outputFile.Close();
            }

            //-------------------------------------------------------------------------------------
            // Die Extension-Data einlesen
            //-------------------------------------------------------------------------------------
            if (new System.IO.FileInfo(sExtPfad[1]).Exists == false)
            {
                MessageBox.Show("Der file " + sExtPfad[1] + " fehlt!");
                return;
            }

            FileStream myExtStream = new FileStream(sExtPfad[1], FileMode.Open);
            BinaryReader myExtReader = new BinaryReader(myExtStream);
            // EXTENSIO holds eight Doubles. The first four are skipped, and the next four are read
            // as xmin, ymin, xmax, ymax.
            myExtReader.ReadDouble();
            myExtReader.ReadDouble();
            myExtReader.ReadDouble();
            myExtReader.ReadDouble();
            double xmin = myExtReader.ReadDouble();
            double ymin = myExtReader.ReadDouble();
            double xmax = myExtReader.ReadDouble();
            double ymax = myExtReader.ReadDouble();
            myExtStream.Close();
            // Length and width are made positive, so the order of min and max in the file does not
            // matter.
            fLaenge = (float)(xmax - xmin);
            fBreite = (float)(ymax - ymin);

            if (fLaenge < 0)
            {
                fLaenge = fLaenge * (-1);
            }

            if (fBreite < 0)
            {
                fBreite = fBreite * (-1);
            }

            // For result views the center is the mean of all grid node coordinates. A grid without
            // nodes gives 0/0, which for floats is NaN.
            if (isFloor == false)
            {
                //------------------------------------------------------------------------------
                // Einlesen der Knotenkoordinaten aus der SP3D-Datei und Berechnung
                // des Schwerpunkts
                //------------------------------------------------------------------------------
                FileStream mySpStream = new FileStream(sSP3DPfad[1], FileMode.Open);
                BinaryReader mySpReader = new BinaryReader(mySpStream);
                int icount = 0;
                float xcenter = 0;
                float ycenter = 0;

                for (int i = 1; i <= lines; i++)
                {
                    for (int j = 1; j <= pointsx; j++)
                    {
                        if (Ninfo[i, j] != 0)
                        {
                            // SP3D stores x and y as two Singles (8 bytes) per node, so node 5
                            // starts at byte 32. Each node is stored in Node at its own number.
                            mySpReader.BaseStream.Seek(2 * (Ninfo[i, j] - 1) *
                                                       4, SeekOrigin.Begin);
                            Node[Ninfo[i, j]].x = mySpReader.ReadSingle();
                            Node[Ninfo[i, j]].y = mySpReader.ReadSingle();
                            xcenter = xcenter + Node[Ninfo[i, j]].x;
                            ycenter = ycenter + Node[Ninfo[i, j]].y;
                            icount++;
                        }
                    }
                }

                mySpStream.Close();
                fCenterx = xcenter / icount;
                fCentery = ycenter / icount;
            }
            else
            {
                // For the floor view this half-extent is kept only if an outline file is missing
                // and the method returns below before the center is taken from the outline.
                fCenterx = 0.5f * fLaenge;
                fCentery = 0.5f * fBreite;
            }

            //---------------------------------------------------------------------------------------
            // Einlesen der Umrandung pro Position
            //---------------------------------------------------------------------------------------
            iNodesUPos[0] = 0;
            // With iStartU at 0, position 1 is placed from NodeU[1]. xc1 and yc1 sum only
            // position 1's outline.
            int iStartU = 0;
            float xc1 = 0;
            float yc1 = 0;

            for (int k = 1; k <= zPos; k++)
            {
                // A missing outline file ends the method here, leaving the center as set above and
                // the outlines of later positions unread.
                if (new System.IO.FileInfo(sNUPfad[k]).Exists == false)
                {
                    return;
                }

                FileStream myNUStream = new FileStream(sNUPfad[k], FileMode.Open);
                BinaryReader myNUReader = new BinaryReader(myNUStream);
                // PGRAND starts with an Int16 count followed by that many pairs of Singles.
                // iNodesUPos[k] keeps position k's count, and iNodesU ends as the last position's
                // count.
                iNodesU = iNodesUPos[k] = myNUReader.ReadInt16();

                for (int i = 1; i <= iNodesU; i++)
                {
                    // Position k's nodes start after those of all earlier positions: if positions
                    // 1 and 2 have 40 and 30 nodes, position 3's go to NodeU[71] onward.
                    NodeU[iStartU + i].x = myNUReader.ReadSingle();
                    NodeU[iStartU + i].y = myNUReader.ReadSingle();

                    if (k == 1)
                    {
                        xc1 = xc1 + NodeU[i].x;
                        yc1 = yc1 + NodeU[i].y;
                    }
                }
                myNUStream.Close();
                iStartU += iNodesU;
            }

            if (isFloor == true)
            {
                //----------------------------------------------------------------------------------
                // Schwerpunktskoordinaten aus der Umrandung der ersten Position
                //----------------------------------------------------------------------------------
                if (iNodesUPos[1] > 0)
                {
                    // For the floor view the center is the mean of position 1's outline nodes, or
                    // the origin when that outline is empty.
                    fCenterx = xc1 / iNodesUPos[1];
                    fCentery = yc1 / iNodesUPos[1];
                }
                else
                {
                    fCenterx = fCentery = 0;
                }
            }
        }
    }
}
