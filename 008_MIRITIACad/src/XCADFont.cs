/*
 * Loads a compiled SHX-style font from a binary file or an embedded resource into 256 glyph slots,
 * edits that file in place by appending or compacting glyph records, and replays a glyph's shape
 * bytes as line segments. Loading fills vChars, which GetChar, DrawText, AddCharacter and
 * DeleteCharacter all share; the edit methods also rewrite the 256-entry offset table at byte 56
 * of the file. DrawText draws nothing itself: it walks the shape codes, keeps a pen position in
 * fields and raises OnDrawLine for each pen-down segment, so a subscriber must be attached first.
 */
#region Using
using System;
using System.IO;
using System.Reflection;
using System.Drawing;
#endregion

namespace MIRITIA.Cad
{
    /// <summary>
    /// One glyph record as stored in the font file: name, declared byte count and the raw shape
    /// bytes that DrawText interprets.
    /// </summary>
    public class TCADChar
    {
        public string Name;     //max 10 chars
        public Int16 Bytes;
        internal byte[] Data;

        public TCADChar()
        {
            Name = "";
            Data = null;
        }
    }

    /// <summary>
    /// Classe per la gestione base dei font SHX di AutoCAD
    /// </summary>
    public class XCADFont
    {
        /// <summary>
        /// Set from LoadFont's result; DrawText does nothing while it is false.
        /// </summary>
        protected bool bAvailable;  //Font corretto
        protected string m_sFileName;

        public string Name;         //max 50 chars
        public bool Monospace;      //larghezza fissa caratteri
        private Int16 SizeSopra;    //units sopra baseline
        private Int16 SizeSotto;    //units sotto baseline

        /// <summary>
        /// Slot i holds glyph number i+1; empty slots stay null.
        /// </summary>
        private TCADChar[] vChars;  //Dati Caratteri
        public static Int16 MAX_CHARS = 256;  //Massimo carattere SHX

        /// <summary>
        /// Unit steps for the 16 directions of a one-byte vector code, counter-clockwise from east:
        /// index 0 is (1,0), 4 is (0,1), 8 is (-1,0), 12 is (0,-1), and the entries between are the
        /// intermediate directions.
        /// </summary>
        private static double[] vDeltaX = { 1, 1, 1, 0.5, 0, -0.5, -1, -1, -1, -1, -1, -0.5, 0, 0.5, 1, 1 };
        private static double[] vDeltaY = { 0, 0.5, 1, 1, 1, 1, 1, 0.5, 0, -0.5, -1, -1, -1, -1, -1, -0.5 };
        /// <summary>
        /// Output units per font unit for the glyph being drawn; set at the start of DrawText and
        /// changed by codes 3 and 4.
        /// </summary>
        private double dCharHeight;
        private double dCharWidth;
        /// <summary>
        /// Cosine and sine of the text angle, used by DrawFontLine to rotate every step.
        /// </summary>
        private double dCosAng;
        private double dSinAng;
        /// <summary>
        /// Pen position in output coordinates, carried from one segment and one character to the
        /// next.
        /// </summary>
        private double dXcurr;
        private double dYcurr;
        /// <summary>
        /// Set to 1 / SizeSopra by LoadFont, so a glyph as tall as the units above the baseline
        /// fills the requested size.
        /// </summary>
        private double dScale;

        public event EventOnFontDrawLine OnDrawLine;

        /// <summary>
        /// Leaves the font unavailable; a subclass sets m_sFileName and calls LoadFont itself.
        /// </summary>
        public XCADFont()
        {
            m_sFileName = "";
            vChars = new TCADChar[MAX_CHARS];
            dScale = 1;
            OnDrawLine = null;
            bAvailable = false;
        }

        public XCADFont(string sFileName)
        {
            m_sFileName = sFileName;
            vChars = new TCADChar[MAX_CHARS];
            dScale = 1;
            OnDrawLine = null;
            bAvailable = LoadFont(true, sFileName);
        }

        /// <summary>
        /// Layout read, with single-byte characters: one skipped byte, a 50-char name, a monospace
        /// flag, two Int16 sizes, then 256 Int32 offsets starting at byte 56; each non-zero offset
        /// points to a record of one skipped byte, a 10-char name, an Int16 length and that many
        /// shape bytes. Returns false when no stream is found; read errors propagate after the
        /// reader and stream are closed.
        /// </summary>
        protected bool LoadFont(bool bResource, string sFileName)
        {
            bool bRet = false;
            Stream s = null;

            if (bResource)
            {
                Assembly _assembly = Assembly.GetExecutingAssembly();
                // Resources are looked up by name with a fixed namespace prefix; a missing
                // resource leaves s null and the method returns false.
                if (_assembly.GetManifestResourceStream("FendaVel." + sFileName) != null)
                {
                    s = _assembly.GetManifestResourceStream("FendaVel." + sFileName);
                }
            }
            else
            {
                s = new FileStream(sFileName, FileMode.OpenOrCreate, FileAccess.ReadWrite);
            }

            if (s != null)
            {
                BinaryReader br = new BinaryReader(s);
                try
                {
                    br.ReadByte();
                    char[] cName = br.ReadChars(50);
                    Name = new string(cName).Trim(new Char[] { '\0' });
                    Monospace = br.ReadBoolean();
                    SizeSopra = br.ReadInt16();
                    SizeSotto = br.ReadInt16();

                    // With SizeSopra 10, dScale is 0.1; a zero SizeSopra gives infinity, not an
                    // exception.
                    dScale = 1.0 / SizeSopra;

                    int[] lCharDataPos = new int[MAX_CHARS];
                    for (int i = 0; i < MAX_CHARS; i++)
                        lCharDataPos[i] = br.ReadInt32();

                    for (int i = 0; i < MAX_CHARS; i++)
                    {
                        // A zero offset marks an empty slot; offsets count from the start of the
                        // file.
                        if (lCharDataPos[i] > 0)
                        {
                            s.Seek(lCharDataPos[i], SeekOrigin.Begin);

                            br.ReadByte();
                            cName = br.ReadChars(10);
                            vChars[i] = new TCADChar();
                            vChars[i].Name = new string(cName).Trim(new Char[] { '\0' });
                            vChars[i].Bytes = br.ReadInt16();
                            vChars[i].Data = br.ReadBytes(vChars[i].Bytes);
                        }
                    }

                    bRet = true;
                }
                finally
                {
                    br.Close();
                    s.Close();
                }
            }
            return bRet;
        }

        //Aggiunto da XCAD
        public void DrawCharOnCanvas(char cChar, Rectangle drawBounds)
        {
            double s1 = 1;
            double s2 = 1;
            // Starts the pen at (1,1) with no rotation; width and height land in DrawText's height
            // and width parameters, which is harmless because DrawText uses only their minimum.
            DrawText("" + cChar, s1, s2, 0, drawBounds.Width, drawBounds.Height, 0.0);
        }

        public TCADChar GetChar(int iChar)
        {
            // Glyph numbers are one-based: 1 returns slot 0 and 256 slot 255; 0, negatives, values
            // above 256 and slots without data give null.
            if (iChar > 0 && iChar <= MAX_CHARS)
            {
                iChar--;

                if (vChars[iChar] != null && vChars[iChar].Data != null)
                {
                    return vChars[iChar];
                }
                else
                    return null;
            }
            else
            {
                return null;
            }
        }

		/// <summary>
		/// Cancella il carattere con posizione specifica
		/// </summary>
		/// <param name="iChar"></param>
		public void DeleteCharacter(int iChar) {
			// Compacts the file: every loaded glyph except the deleted one is rewritten back to
			// back after the offset table, and the table is rebuilt with the new positions. It
			// works from vChars, so it depends on the font having been loaded from this file;
			// out-of-range numbers do nothing.
			if (iChar > 0 && iChar <= MAX_CHARS)
			{
				iChar--;

				FileStream fs = new FileStream(m_sFileName, FileMode.OpenOrCreate, FileAccess.ReadWrite);
				if (fs != null)
				{
					BinaryWriter bw = new BinaryWriter(fs);
					BinaryReader br = new BinaryReader(fs);
					try
					{
						// Byte 56 starts the offset table; reading its 256 entries leaves the
						// stream at byte 1080, where the first rewritten record goes.
						fs.Seek(56, SeekOrigin.Begin);
						int[] lCharDataPos = new int[MAX_CHARS];
						for (int i = 0; i < MAX_CHARS; i++)
							lCharDataPos[i] = br.ReadInt32();

						for (int i = 0; i < MAX_CHARS; i++)
						{
							if (i != iChar && (vChars[i] != null))
							{
								// Each record's new position is wherever the previous write ended.
								lCharDataPos[i] = (int)fs.Seek(0, SeekOrigin.Current);

								//Vado alla posizione attuale e scrivo il record
								bw.Write((byte)0);
								// Names are padded with spaces to fill the fixed 10-character
								// field.
								string sName = vChars[i].Name.PadRight(10, ' ');
								bw.Write(sName.ToCharArray());
								bw.Write((Int16)vChars[i].Data.Length);
								bw.Write(vChars[i].Data);
							}
							else
							{
								// The deleted slot, and any slot already empty, gets offset 0 and
								// is cleared in memory too.
								lCharDataPos[i] = 0;
								vChars[i] = null;
							}
						}

						//Scrivo la nuova lista posizioni carattere
						fs.Seek(56, SeekOrigin.Begin);
						for (int i = 0; i < MAX_CHARS; i++)
							bw.Write(lCharDataPos[i]);
					}
					finally
					{
						bw.Close();
						br.Close();
						fs.Close();
					}
				}
			}
		}

		/// <summary>
		/// Aggiunge un carattere al font, restituisce la posizione libera
		/// </summary>
		/// <param name="sCharName"></param>
		/// <param name="data"></param>
		public int AddCharacter(string sCharName, byte[] data) {
			// Returns the one-based glyph number of the new record, or 0 when the file is missing
			// or all 256 offsets are in use, since iRet stays -1.
			int iRet = -1;

			if (System.IO.File.Exists(m_sFileName))
			{
				FileStream fs = new FileStream(m_sFileName, FileMode.OpenOrCreate, FileAccess.ReadWrite);
				BinaryWriter bw = new BinaryWriter(fs);
				BinaryReader br = new BinaryReader(fs);
				try
				{
					fs.Seek(56, SeekOrigin.Begin);
					long offset = 0;

					int[] lCharDataPos = new int[MAX_CHARS];
					for (int i = 0; i < MAX_CHARS; i++)
					{
						// Remembers where this table entry sits so the new record's offset can be
						// written back into it.
						offset = fs.Seek(0, SeekOrigin.Current);
						lCharDataPos[i] = br.ReadInt32();

						// The first entry that is zero or negative is taken as free.
						if (lCharDataPos[i] <= 0)
						{
							iRet = i;
							break;
						}
					}
					
					if (iRet >= 0)
					{
						// The record is appended at the end of the file and its offset l is stored
						// in the free entry first; e.g. free entry 3 at byte 68 receives l and
						// glyph number 4 is returned.
						long l = fs.Seek(0, SeekOrigin.End);
						fs.Seek(offset, SeekOrigin.Begin);
						bw.Write((int)l);
						fs.Seek(l, SeekOrigin.Begin);

						bw.Write((byte)0);
						// Name forced to exactly 10 characters, padded with spaces or truncated.
						sCharName = sCharName.PadRight(10, ' ').Substring(0,10);
						bw.Write(sCharName.ToCharArray());
						bw.Write((Int16)data.Length);
						bw.Write(data);

						// Keeps memory in step with the file so DrawText and GetChar see the new
						// glyph without reloading.
						vChars[iRet] = new TCADChar();
						vChars[iRet].Name = sCharName;
						vChars[iRet].Bytes = (Int16)data.Length;
						vChars[iRet].Data = data;
					}
				}
				finally
				{
					bw.Close();
					br.Close();
					fs.Close();
				}
			}
			
			return iRet+1;
		}

        /// <summary>
        /// Genera l'evento OnDrawLine per disegnare il testo
        /// </summary>
        /// <param name="sText"></param>
        /// <param name="dX"></param>
        /// <param name="dY"></param>
        /// <param name="dZ"></param>
        /// <param name="dHeight"></param>
        /// <param name="dWidth"></param>
        /// <param name="dAng"></param>
        public void DrawText(string sText, double dX, double dY, double dZ, double dHeight, double dWidth, double dAng)
        {
            // Nothing happens without a subscriber or a loaded font. Scale and pen position are
            // set once per call, so each character starts where the last ended and scale changes
            // from codes 3 and 4 carry over to later characters.
            if (OnDrawLine != null && bAvailable)
            {
                // The smaller dimension sets the size so glyphs keep their proportions; e.g. 40 by
                // 60 with SizeSopra 10 gives 4 output units per font unit.
                double minH = Math.Min(dWidth, dHeight);

                dCharWidth = dScale * minH;
                dCharHeight = dScale * minH;
                dCosAng = Math.Cos(dAng);
                dSinAng = Math.Sin(dAng);
                dXcurr = dX;
                dYcurr = dY;

                bool bDraw;
                for (int i = 0; i < sText.Length; i++)
                {
					int iChar = (int)sText[i] - 1;

                    //Disegno, se sono nel range della tabella e ci sono dati
                    if (iChar >= 0 && iChar < MAX_CHARS && vChars[iChar] != null && vChars[iChar].Data != null)
                    {
                        bDraw = true;
                        // Set by code 14 so the next command is read for its bytes but has no
                        // effect; cleared after any other code.
                        bool bNoSeg = false;

                        // The loop stops on a zero opcode byte, so case 0 is never reached;
                        // operand bytes are stepped over inside the cases that read them.
                        for (int j = 0; vChars[iChar].Data[j] != 0; j++)
                        {
                            byte code = vChars[iChar].Data[j];
                            switch (code)
                            {
                                case 0:     //TERMINATE SHAPE CODE (END OF SHAPE)
                                    break;
                                case 1:     //FONT SHAPE CODE "DRAW MODE" (PEN DOWN)
                                    if (!bNoSeg)
                                        bDraw = true;
                                    break;
                                case 2:     //FONT SHAPE CODE "MOVE MODE" (PEN UP)
                                    if (!bNoSeg)
                                        bDraw = false;
                                    break;
                                case 3:    //FONT SHAPE DIVIDE VECTOR LENGTHS BY MULTIPLIER (NEXT BYTE)
                                    j++;
                                    // A zero divisor is ignored.
                                    if (!bNoSeg && vChars[iChar].Data[j] != 0)
                                    {
                                        dCharHeight /= vChars[iChar].Data[j];
                                        dCharWidth /= vChars[iChar].Data[j];
                                    }
                                    break;
                                case 4:    //FONT SHAPE MULTIPLY VECTOR LENGTH (NEXT BYTE)
                                    j++;
                                    if (!bNoSeg)
                                    {
                                        dCharHeight *= vChars[iChar].Data[j];
                                        dCharWidth *= vChars[iChar].Data[j];
                                    }
                                    break;
                                // Position stack codes are accepted but have no effect here.
                                case 5:     //FONT SHAPE PUSH POSITION TO STACK (16 LEVELS)
                                    break;
                                case 6:     //FONT SHAPE POP LAST POSITION (16 LEVELS)
                                    break;
                                // Code 7 skips its one operand byte; the referenced shape is not
                                // drawn.
                                case 7:
                                    j++;
                                    break;
                                case 8:     //DISPLACEMENT "X, Y" (NEXT VECTOR [BYTE][BYTE])
                                    j++;
                                    // Operands are signed bytes, so 0xFF means -1.
                                    double dpBX = (sbyte)vChars[iChar].Data[j];
                                    j++;
                                    double dpBY = (sbyte)vChars[iChar].Data[j];
                                    if (!bNoSeg)
                                        DrawFontLine(bDraw, dpBX, dpBY);
                                    break;
                                case 9:     //MULTIPLE "DISPLACEMENT X, Y" (SEQUENCE END 0.0)
                                    double dp2X, dp2Y;
                                    do
                                    {
                                        j++;
                                        dp2X = (sbyte)vChars[iChar].Data[j];
                                        j++;
                                        dp2Y = (sbyte)vChars[iChar].Data[j];
                                        if (!bNoSeg)
                                        {
                                            DrawFontLine(bDraw, dp2X, dp2Y);
                                        }
                                    } while (dp2X != 0 || dp2Y != 0);
                                    break;
                                case 10:     //FONT SHAPE OCTANT ARC (2 BYTES)
                                    // Octant and fractional arcs are stepped over by their operand
                                    // counts and not drawn.
                                    j += 2;
                                    break;
                                case 11:    //FONT SHAPE FRACTIONAL ARC (5 BYTES)
                                    j += 5;
                                    break;
                                case 12:    //FONT SHAPE BULGED ARC (3 BYTES)
                                    j++;
                                    double dpArcX = (sbyte)vChars[iChar].Data[j];
                                    j++;
                                    double dpArcY = (sbyte)vChars[iChar].Data[j];
                                    j++;
                                    double bulge = (sbyte)vChars[iChar].Data[j];
                                    if (!bNoSeg)
                                    {
                                        double rad = Math.Sqrt(dpArcX * dpArcX + dpArcY * dpArcY);
                                        // The 254 and rad cancel when passed on: the ratio given
                                        // to BulgeToArc is bulge/127, so 127 gives 1 and -127
                                        // gives -1.
                                        double startBulge = bulge * rad / 254d;
                                        double c_x, c_y, start, end;
                                        bool bCounterClockWise;
                                        if (Core.Maths.BulgeToArc(0d, 0d, dpArcX, dpArcY, (2d * startBulge / rad),
                                            out c_x, out c_y, out rad, out start, out end, out bCounterClockWise))
                                        {
                                            // Only the radius, angles and direction are used; the
                                            // arc is drawn relative to the current pen position.
                                            DrawFontArc(bDraw, rad, start, end, bCounterClockWise);
                                        }
                                    }
                                    break;
                                case 13:    //MULTIPLE FONT BULGED ARC (SEQUENCE END 0.0 0.0)
                                    double dp3X, dp3Y;
                                    do
                                    {
                                        j++;
                                        dp3X = (sbyte)vChars[iChar].Data[j];
                                        j++;
                                        dp3Y = (sbyte)vChars[iChar].Data[j];
                                        // Bulged arc sequences are consumed, three bytes per arc
                                        // until the (0,0) pair, without drawing.
                                        if (dp3X != 0 || dp3Y != 0)
                                        {
                                            j++;
                                        }

                                    } while (dp3X != 0 || dp3Y != 0);
                                    break;
                                case 14:    //SPECIAL SPACING FEATURE
                                    bNoSeg = true;	//true TO ENABLE nondefault SPACING
                                    break;
                                default:
                                    if (!bNoSeg)
                                    {
                                        // One-byte vector: the high nibble is the length and the
                                        // low nibble the direction. E.g. 0x34 is length 3 in
                                        // direction 4, a step of (0,3); 0x1C is length 1 straight
                                        // down.
                                        byte b1 = (byte)(code >> 4);
                                        byte b2 = (byte)(code & 0x0f);

                                        //Posizioni punti 0<n<255
                                        double dp4X = vDeltaX[(int)b2] * b1;
                                        double dp4Y = vDeltaY[(int)b2] * b1;

                                        //disegna linea
                                        DrawFontLine(bDraw, dp4X, dp4Y);
                                    }
                                    break;
                            }

                            // Code 14 affects only the command right after it.
                            if (code != 14)
                                bNoSeg = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Disegna una linea
        /// </summary>
        /// <param name="bPenDown"></param>
        /// <param name="dDeltaX"></param>
        /// <param name="dDeltaY"></param>
        private void DrawFontLine(bool bPenDown, double dDeltaX, double dDeltaY)
        {
            // Scales the step from font units, rotates it by the text angle and moves the pen; a
            // segment is reported only with the pen down. E.g. step (0,3) at scale 4 and angle 0
            // moves the pen from (1,1) to (1,13).
            dDeltaX *= dCharWidth;
            dDeltaY *= dCharHeight;

            double nextX = dXcurr + ((dDeltaX * dCosAng - dDeltaY * dSinAng));
            double nextY = dYcurr + ((dDeltaY * dCosAng + dDeltaX * dSinAng));

            if (bPenDown)
            {
                OnDrawLine(dXcurr, dYcurr, nextX, nextY);
            }
            dXcurr = nextX;
            dYcurr = nextY;
        }

        /// <summary>
        /// Disegna un arco per font SHX
        /// </summary>
        /// <param name="bDraw"></param>
        /// <param name="dR"></param>
        /// <param name="dAng1"></param>
        /// <param name="dAng2"></param>
        /// <param name="bClockwise"></param>
        private void DrawFontArc(bool bDraw, double dR, double dAng1, double dAng2, bool bClockwise)
        {
            // CorrectArcAngles adjusts the angle pair for the direction before the span is split.
            MIRITIA.Core.Maths.CorrectArcAngles(bClockwise, ref dAng1, ref dAng2);

            // The arc is drawn as about 20 chords, and the last one is clamped to dAng2 so the arc
            // ends exactly there.
            double dIncrement = (dAng2 - dAng1) / 20;

            double dAngle = dAng1;
            // Points lie on a circle around the origin, but only their differences are drawn, so
            // the arc starts from the current pen position.
            double dpStartX = dR * Math.Cos(dAngle);
            double dpStartY = dR * Math.Sin(dAngle);

            double dpNextX, dpNextY;
            bool bFirst = false;
            do
            {
                dAngle += dIncrement;
                // The direction flag decides which side of dAng2 ends the loop.
                if ((bClockwise && dAngle <= dAng2) || (!bClockwise && dAngle >= dAng2))
                {
                    dAngle = dAng2;
                    bFirst = true;
                }

                dpNextX = dR * Math.Cos(dAngle);
                dpNextY = dR * Math.Sin(dAngle);

                DrawFontLine(bDraw, dpNextX - dpStartX, dpNextY - dpStartY);

                //Prossimo segmento
                dpStartX = dpNextX;
                dpStartY = dpNextY;
            } while (!bFirst);
        }
    }
}
