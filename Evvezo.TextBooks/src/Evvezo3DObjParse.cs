/*
 * Reads a Wavefront MTL material file from a book's 3D mesh folder under local app data into a
 * list of material definitions, then turns their texture file names into Direct3D shader resource
 * views. LoadFromFile fixes the folder path and parses the file line by line, applying each
 * recognized keyword to the most recently added material. LoadTextures must come afterwards,
 * because it reads both the stored folder path and the parsed texture names. Parse and load
 * failures are logged or swallowed rather than thrown, so callers keep whatever was read before
 * the failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.IO;
using System.Diagnostics;
using System.Globalization;
using Misc;
using SharpDX;
using SharpDX.Direct3D;
using SharpDX.Direct3D11;
using CommonDX;
using Evvezo.TextBooks;

namespace Evvezo.TextBooks
{
    /// <summary>
    /// One material's colours, shininess, opacity, lighting model and four texture slots;
    /// _texFiles[i] and _textures[i] describe the same slot: 0 ambient map, 1 diffuse map, 2 normal
    /// map, 3 bump map.
    /// </summary>
    class Evvezo3DMaterialDef
    {
        public string _matName;
        public Vector3 _ambient;
        public Vector3 _diffuse;
        public Vector3 _specular;
        public Vector3 _emissive;
        public float _shininess;
        public float _alpha;
        public Evvezo3DIllumModel _illumModel;
        public string[] _texFiles;
        public ShaderResourceView[] _textures;

        /// <summary>
        /// These defaults remain for any keyword a file leaves out: dim grey ambient, mid grey
        /// diffuse, white specular, no emission, shininess 5, fully opaque; _illumModel stays at
        /// the enum's zero value.
        /// </summary>
        public Evvezo3DMaterialDef()
        {
            _ambient = new Vector3(0.1f, 0.1f, 0.1f);
            _diffuse = new Vector3(0.3f, 0.3f, 0.3f);
            _specular = new Vector3(1f, 1f, 1f);
            _emissive = new Vector3(0f, 0f, 0f);
            _shininess = 5f;
            _alpha = 1f;
            _texFiles = new string[4];
            _textures = new ShaderResourceView[4];
        }
    }

    class Evvezo3DMaterials
    {
        /// <summary>
        /// Set by LoadFromFile and joined with each texture name by LoadTextures.
        /// </summary>
        private string _folderpath;
        /// <summary>
        /// _loaded limits LoadTextures to doing its work once; _loadedAnyTextures is the answer it
        /// keeps returning.
        /// </summary>
        private bool _loaded;
        private bool _loadedAnyTextures;

        public List<Evvezo3DMaterialDef> _matList = new List<Evvezo3DMaterialDef>();

        /// <summary>
        /// Builds the Books, prodId, enhancedContent, 3d, mesh folder under the app data path,
        /// waiting synchronously for that path, stores it for LoadTextures, then parses filename
        /// inside it; any exception is logged, not rethrown.
        /// </summary>
        public async Task LoadFromFile(string prodId, string filename)
        {
            string appFolderPath = WindowsStorageWrapperFactory.GetWrapper().GetAppDataPath().Result;
            string relPath = Path.Combine("Books", prodId, "enhancedContent", "3d", "mesh");
            _folderpath = Path.Combine(appFolderPath, relPath);
            string relFilename = Path.Combine(relPath, filename);

            try
            {
                var fileInfo = new FileInfo(Path.Combine(WindowsStorageWrapperFactory.GetWrapper().GetAppDataPath().Result, relFilename));
                
                // parse the file and build the material list
                await ParseFile(fileInfo);
            }
            catch (Exception ex)
            {
                LoggerFactory.Logger.LogError("ObjFileParser exception" + ex);
            }
        }

        /// <summary>
        /// The debugger steps over this method. A missing file returns with the list untouched.
        /// </summary>
        [DebuggerStepThrough]
        private async Task ParseFile(FileInfo file)
        {
            if (!file.Exists)
            {
                return;
            }

            try
            {
                using (var stream = new FileStream(file.FullName, FileMode.Open, FileAccess.Read))
                using (var reader = new StreamReader(stream))
                {
                    // Seeds an unnamed material so keywords before the first newmtl have a target;
                    // every later line edits the last material in the list.
                    var newMat = new Evvezo3DMaterialDef();
                    newMat._matName = "";
                    _matList.Add(newMat);

                    while (!reader.EndOfStream)
                    {
                        var currentMat = _matList[_matList.Count() - 1];

                        var line = reader.ReadLine();
                        
                        if (string.IsNullOrEmpty(line) || string.IsNullOrWhiteSpace(line))
                        {
                            continue;
                        }

                        // Splits on spaces only, so a tab after a keyword keeps it from matching
                        // any case; a keyword line with too few values throws, which ends the
                        // parse but keeps the materials already added.
                        string[] words = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

                        switch (words[0])
                        {
                            case "Ka":
                                currentMat._ambient[0] = float.Parse(words[1], CultureInfo.InvariantCulture);
                                currentMat._ambient[1] = float.Parse(words[2], CultureInfo.InvariantCulture);
                                currentMat._ambient[2] = float.Parse(words[3], CultureInfo.InvariantCulture);
                                break;

                            case "Kd":
                                currentMat._diffuse[0] = float.Parse(words[1], CultureInfo.InvariantCulture);
                                currentMat._diffuse[1] = float.Parse(words[2], CultureInfo.InvariantCulture);
                                currentMat._diffuse[2] = float.Parse(words[3], CultureInfo.InvariantCulture);
                                break;

                            case "Ks":
                                currentMat._specular[0] = float.Parse(words[1], CultureInfo.InvariantCulture);
                                currentMat._specular[1] = float.Parse(words[2], CultureInfo.InvariantCulture);
                                currentMat._specular[2] = float.Parse(words[3], CultureInfo.InvariantCulture);
                                break;

                            // Tr is transparency and d is opacity, both stored as alpha, and
                            // whichever comes later wins; for example Tr 0.25 gives alpha 0.75.
                            case "Tr":
                                currentMat._alpha = 1f - float.Parse(words[1], CultureInfo.InvariantCulture);
                                break;

                            case "d":
                                currentMat._alpha = float.Parse(words[1], CultureInfo.InvariantCulture);
                                break;

                            case "Ns":
                                currentMat._shininess = float.Parse(words[1], CultureInfo.InvariantCulture);
                                break;

                            case "illum":
                                // Parsed with the current culture, unlike the floats, and cast to
                                // the enum as is.
                                currentMat._illumModel = (Evvezo3DIllumModel)int.Parse(words[1]);
                                break;

                            // The new material becomes the target from the next line on.
                            case "newmtl":
                                var newmat = new Evvezo3DMaterialDef();
                                newmat._matName = words[1];
                                _matList.Add(newmat);
                                break;

                            // Each texture name goes into the slot that LoadTextures fills at the
                            // same index.
                            case "map_Ka":
                                currentMat._texFiles[0] = words[1];
                                break;

                            case "map_Kd":
                                currentMat._texFiles[1] = words[1];
                                break;

                            case "map_normal":
                                currentMat._texFiles[2] = words[1];
                                break;

                            case "bump":
                                currentMat._texFiles[3] = words[1];
                                break;

                            default:
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerFactory.Logger.LogError("MtlFileParser exception" + ex);
            }
        }

        /// <summary>
        /// Creates a shader resource view for every non-empty texture name, going from a WIC bitmap
        /// to a 2D texture, and stores it at the same slot index. Returns whether any texture
        /// loaded; after the first call it only returns that stored answer, even if the first call
        /// came before any material was parsed.
        /// </summary>
        public bool LoadTextures(DeviceManager dm, Device1 d3dDev)
        {
            if (!_loaded)
            {
                foreach (var mat in _matList)
                {
                    for (int i = 0; i < mat._texFiles.Count(); i++)
                    {
                        if (!string.IsNullOrEmpty(mat._texFiles[i]))
                        {
                            // A failed load is swallowed and leaves that slot null.
                            try
                            {
                                // The path is the stored mesh folder, a backslash, and the name
                                // exactly as written in the file.
                                var fileBitmap = TextureLoader.LoadBitmap(dm.WICFactory, _folderpath + @"\" + mat._texFiles[i]);
                                var fileTexture = TextureLoader.CreateTexture2DFromBitmap(d3dDev, fileBitmap);
                                var fileMap = new ShaderResourceView(d3dDev, fileTexture);

                                mat._textures[i] = fileMap;
                                _loadedAnyTextures |= true;
                            }
                            catch
                            {
                            }
                        }
                    }
                }
                // Set even when every load failed, so failed textures are not retried.
                _loaded = true;
            }

            return _loadedAnyTextures;
        }
    }
}
