using System.IO;
using System.Reflection;

namespace MIRITIA.Cad
{
    /// <summary>
    /// Classe per la gestione dei font Simboli SHX di AutoCAD.
    /// Il file viene scompattato dalle risorse a cui viene aggiunto il carattere del simbolo
    /// </summary>
    public class XCADSymbols : XCADFont
    {
        /// <summary>
        /// Built-in resource copied once into the user folder; MySymbols.shx is the editable copy
        /// that AddCharacter and DeleteCharacter change.
        /// </summary>
        string
            FILENAME_SYMBOLS = "SYMBOLS.SHX",
            FILENAME_MYSYMBOLS = "MySymbols.shx";

        /// <summary>
        /// The base default constructor runs first, so the glyph table exists before LoadFont.
        /// </summary>
        public XCADSymbols(string sPath)
        {
            m_sFileName = System.IO.Path.Combine(sPath, FILENAME_MYSYMBOLS);

            //Crea il font con i simboli sulla cartella dell'utente se non esiste
            if (!System.IO.File.Exists(m_sFileName))
            {
                Assembly _assembly = Assembly.GetExecutingAssembly();
                if (_assembly.GetManifestResourceStream("FendaVel." + FILENAME_SYMBOLS) != null)
                {
                    Stream src = _assembly.GetManifestResourceStream("FendaVel." + FILENAME_SYMBOLS);
                    // CreateNew throws if the file appeared since the Exists check.
                    FileStream dst = new FileStream(m_sFileName, FileMode.CreateNew, FileAccess.Write);
                    BinaryReader br = new BinaryReader(src);
                    BinaryWriter bw = new BinaryWriter(dst);
                    try
                    {
                        byte[] bytes = new byte[src.Length];
                        // A single Read can return fewer bytes than asked; the whole buffer is
                        // written regardless.
                        br.Read(bytes, 0, bytes.Length);
                        bw.Write(bytes);
                    }
                    finally
                    {
                        br.Close();
                        bw.Close();
                        src.Close();
                        dst.Close();
                    }
                }
            }

            if (System.IO.File.Exists(m_sFileName))
            {
                // Loaded from disk rather than resources so user additions are included.
                bAvailable = LoadFont(false, m_sFileName);
            }
        }
    }
}
