/*
 * Loads a Wavefront OBJ mesh from the app data folder into groups of faces, turning custom comment
 * directives into a base rotation, a background colour and a spin. LoadFromFile drives the work:
 * ParseFile fills the shared vertex, normal and texcoord lists and the group list, and
 * GenerateTris hands those lists to each group to build its vertex buffer. The lists are then
 * dropped, and the last material library load is awaited. After loading, a caller runs
 * LoadResources to load textures with a device and AssociateMaterials to bind each group to its
 * material definition by name. Parse failures are logged, not thrown.
 */
using Misc;
using SharpDX;
using SharpDX.Direct3D11;
using SharpDX.WIC;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Evvezo.TextBooks
{
    /// <summary>
    /// Holds one parsed model: its groups, material sets, bounding box and the values read from the
    /// directives.
    /// </summary>
    class Evvezo3DModel
    {
        public async Task LoadFromFile(string prodId, string filename, Misc.CoordSysHandedness hand)
        {
            _prodId = prodId;
            _filename = filename;

            // Example: product "p1" and file "cube" give
            // Books/p1/enhancedContent/3d/mesh/cube.obj, under the app data path.
            string path = Path.Combine("Books", prodId, "enhancedContent", "3d", "mesh", filename + ".obj");

            try
            {
                // Result blocks this thread until the wrapper returns the app data path.
                FileInfo myFile = new FileInfo(Path.Combine(WindowsStorageWrapperFactory.GetWrapper().GetAppDataPath().Result, path));
                await ParseFile(myFile);
                // ParseFile catches its own exceptions, so this still runs on whatever was parsed
                // before a failure.
                await GenerateTris(hand);

                // The groups have built their buffers from these lists by now, so the raw data can
                // be released; it is not available after loading.
                _vertices = null;
                _normals = null;
                _texcoords = null;

                // mtllib starts each load only after the previous one ends, so awaiting the latest
                // load covers every material file.
                if (_loadMat != null)
                    await _loadMat;
            }
            catch(Exception e)
            {
                LoggerFactory.Logger.LogError("ObjFileParser exception" + e);
            }
        }

        private async Task ParseFile(FileInfo myFile)
        {
            try
            {
                using (FileStream objStream = new FileStream(myFile.FullName, FileMode.Open,
                    FileAccess.Read))
                {
                    using (System.IO.StreamReader sr = new System.IO.StreamReader(objStream))
                    {
                        // Running minimum (b*) and maximum (ax*) of the vertex positions, for the
                        // bounding box.
                        float bx = float.MaxValue, by = bx, bz = bx, axx = float.MinValue, axy = axx, axz = axx;

                        // A default group at index 0 takes any faces and usemtl lines that come
                        // before the first g line.
                        _groups.Add(new Evvezo3DGroup());
                        _curGroupIndx = 0;

                        while (!sr.EndOfStream)
                        {
                            string line = sr.ReadLine();

                            if (!string.IsNullOrEmpty(line) && !string.IsNullOrWhiteSpace(line))
                            {
                                // Splitting on single spaces with empty entries removed lets "v  1
                                // 2 3" work, but tabs are not separators.
                                string[] args = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

                                switch (args[0])
                                {
                                    // A directive only matches when "#" is a token of its own, as
                                    // in "# EvvezoInitrot 0 90 0".
                                    case "#":
                                        if (args.Count() > 1)
                                        {
                                            if (args[1] == "EvvezoInitrot")
                                            {
                                                // Degrees become radians: 90 gives about 1.5708 rad.
                                                _baseRot[0] = (float)(float.Parse(args[2], CultureInfo.InvariantCulture) * Math.PI / 180.0);
                                                _baseRot[1] = (float)(float.Parse(args[3], CultureInfo.InvariantCulture) * Math.PI / 180.0);
                                                _baseRot[2] = (float)(float.Parse(args[4], CultureInfo.InvariantCulture) * Math.PI / 180.0);
                                            }
                                            if (args[1] == "EvvezoBgcolor")
                                            {
                                                _bgColor.Red = float.Parse(args[2], CultureInfo.InvariantCulture);
                                                _bgColor.Green = float.Parse(args[3], CultureInfo.InvariantCulture);
                                                _bgColor.Blue = float.Parse(args[4], CultureInfo.InvariantCulture);
                                                _bgColor.Alpha = float.Parse(args[5], CultureInfo.InvariantCulture);
                                            }
                                            if (args[1] == "EvvezoInitrotvel")
                                            {
                                                _hasInitialRot = true;

                                                _initRotAxis[0] = float.Parse(args[2], CultureInfo.InvariantCulture);
                                                _initRotAxis[1] = float.Parse(args[3], CultureInfo.InvariantCulture);
                                                _initRotAxis[2] = float.Parse(args[4], CultureInfo.InvariantCulture);
                                                _initAngVel = float.Parse(args[5], CultureInfo.InvariantCulture);

                                                // The spin rate is read in degrees and stored in
                                                // radians: 45 becomes about 0.785.
                                                _initAngVel *= (float)Math.PI / 180.0f;
                                            }
                                        }
                                        break;
                                    case "v":
                                        {
                                            // The w component defaults to 1 and is only read when
                                            // the line has exactly five tokens.
                                            float x, y, z, w = 1.0f;
                                            x = float.Parse(args[1], CultureInfo.InvariantCulture);
                                            y = float.Parse(args[2], CultureInfo.InvariantCulture);
                                            z = float.Parse(args[3], CultureInfo.InvariantCulture);
                                            if (args.Count() == 5)
                                                w = float.Parse(args[4], CultureInfo.InvariantCulture);

                                            _vertices.Add(new Vector4(x, y, z, w));

                                            bx = x < bx ? x : bx;
                                            axx = x > axx ? x : axx;

                                            by = y < by ? y : by;
                                            axy = y > axy ? y : axy;

                                            bz = z < bz ? z : bz;
                                            axz = z > axz ? z : axz;
                                        }
                                        break;
                                    case "vn":
                                        {
                                            float x = float.Parse(args[1], CultureInfo.InvariantCulture);
                                            float y = float.Parse(args[2], CultureInfo.InvariantCulture);
                                            float z = float.Parse(args[3], CultureInfo.InvariantCulture);
                                            _normals.Add(new Vector4(x, y, z, 1));
                                        }
                                        break;
                                    case "vt":
                                        {
                                            float u = float.Parse(args[1], CultureInfo.InvariantCulture);
                                            float v = float.Parse(args[2], CultureInfo.InvariantCulture);
                                            // V is flipped so that texture rows run top down: an
                                            // OBJ v of 0.25 is stored as 0.75.
                                            _texcoords.Add(new Vector2(u, 1.0f - v));
                                        }
                                        break;
                                    case "f":
                                        {
                                            // A face may have any number of corners; each token
                                            // after "f" is one corner.
                                            uint iCount = (uint)(args.Count() - 1);
                                            Evvezo3DFace newface = new Evvezo3DFace(iCount);

                                            for (int i = 1; i < args.Count(); i++)
                                            {
                                                int idx = i - 1;
                                                // "3" gives one part, "3/5" two, and "3/5/7" or
                                                // "3//7" three; an empty texture part, as in "3//7",
                                                // leaves that texture index as it is.
                                                string[] face = args[i].Split(new char[] { '/' });
                                                switch (face.Count())
                                                {
                                                    case 1:
                                                        break;
                                                    case 2:
                                                        if (!string.IsNullOrEmpty(face[1]) && !string.IsNullOrWhiteSpace(face[1]))
                                                        {
                                                            newface._tindices[idx] = int.Parse(face[1]);
                                                            // OBJ indices start at 1 and are moved to 0-based;
                                                            // zero and negative (relative) indices are left
                                                            // unchanged.
                                                            if (newface._tindices[idx] > 0)
                                                                newface._tindices[idx]--;
                                                        }
                                                        break;
                                                    case 3:
                                                        if (!string.IsNullOrEmpty(face[1]) && !string.IsNullOrWhiteSpace(face[1]))
                                                        {
                                                            newface._tindices[idx] = int.Parse(face[1]);
                                                            if (newface._tindices[idx] > 0)
                                                                newface._tindices[idx]--;
                                                        }
                                                        newface._nindices[idx] = int.Parse(face[2]);
                                                        if (newface._nindices[idx] > 0)
                                                            newface._nindices[idx]--;
                                                        break;
                                                }

                                                // Example: "3//7" gives vertex index 2 and normal
                                                // index 6.
                                                newface._vindices[idx] = int.Parse(face[0]);
                                                if (newface._vindices[idx] > 0)
                                                    newface._vindices[idx]--;
                                            }

                                            // The face goes to the group that is current, which is
                                            // always the last one added.
                                            _groups[_curGroupIndx]._faces.Add(newface);
                                        }
                                        break;
                                    case "g":
                                        {
                                            Evvezo3DGroup newgroup = new Evvezo3DGroup();

                                            if (args.Count() > 1)
                                                newgroup._name = args[1];

                                            _groups.Add(newgroup);
                                            // Since groups are only ever appended, incrementing
                                            // keeps the index on the new last group.
                                            _curGroupIndx++;
                                        }
                                        break;
                                    case "mtllib":
                                        {
                                            Evvezo3DMaterials newmat = new Evvezo3DMaterials();
                                            string fname = args[1];

                                            // Only one material load runs at a time; the next
                                            // waits for the previous one to finish.
                                            if (_loadMat != null)
                                                await _loadMat;
                                            _loadMat = newmat.LoadFromFile(_prodId, fname);
                                            // Material sets are kept in file order, which
                                            // AssociateMaterials searches in that order.
                                            _mats.Add(newmat);
                                        }
                                        break;
                                    case "usemtl":
                                        {
                                            // A group takes the first material it sees; a
                                            // different one later starts a new unnamed group, so
                                            // "g A, usemtl red, usemtl blue" gives group A with
                                            // red and a second group with blue, while repeating
                                            // the same name keeps the group.
                                            if (string.IsNullOrEmpty(_groups[_curGroupIndx]._material))
                                            {
                                                _groups[_curGroupIndx]._material = args[1];
                                            }
                                            else
                                            {
                                                if (_groups[_curGroupIndx]._material != args[1])
                                                {
                                                    Evvezo3DGroup newgroup = new Evvezo3DGroup();
                                                    newgroup._material = args[1];
                                                    _groups.Add(newgroup);
                                                    _curGroupIndx++;
                                                }
                                            }
                                        }
                                        break;
                                    // Level-of-detail lines, and keywords not listed here such as
                                    // o or s, are skipped.
                                    case "lod":
                                        break;

                                }
                            }
                        }

                        // With no v lines, the minimum stays at float.MaxValue and the maximum at
                        // float.MinValue.
                        _bbox.Minimum = new Vector3(bx, by, bz);
                        _bbox.Maximum = new Vector3(axx, axy, axz);
                    }
                }
            }
            catch (Exception e)
            {
                LoggerFactory.Logger.LogError("ObjFileParser exception" + e);
            }
        }

        private async Task GenerateTris(Misc.CoordSysHandedness hand)
        {
            int g;

            // Walking backwards lets RemoveAt drop empty groups, such as the default group when
            // the file starts with g, without shifting any group not yet visited.
            for (g = _groups.Count() - 1; g >= 0; g--)
            {
                if (_groups[g]._faces.Count() > 0)
                    _groups[g].GenerateVertexBuffer(hand, _vertices, _normals, _texcoords);
                else
                    _groups.RemoveAt(g);
            }
        }

        /// <summary>
        /// Needs LoadFromFile to have filled the material sets first; the flag is only ever set, so
        /// one set with textures makes it true.
        /// </summary>
        public void LoadResources(CommonDX.DeviceManager dm, Device1 dev)
        {
            foreach (Evvezo3DMaterials mat in _mats)
            {
                _hasAnyTextures |= mat.LoadTextures(dm, dev);
            }
        }

        /// <summary>
        /// For each group, the first definition whose name equals the group's material wins,
        /// searching sets and then their definitions in order; a group with no match keeps its
        /// current definition.
        /// </summary>
        public void AssociateMaterials()
        {

            foreach (Evvezo3DGroup grp in _groups)
            {
                bool bFound = false;

                string matName = grp._material;
                foreach (Evvezo3DMaterials matset in _mats)
                {
                    foreach (Evvezo3DMaterialDef mat in matset._matList)
                    {
                        if (mat._matName == matName)
                        {
                            grp._matDef = mat;
                            bFound = true;
                            break;
                        }
                    }
                    if (bFound) break;
                }
            }
        }

        private string _prodId;
        private string _filename;
        public bool _hasAnyTextures;

        /// <summary>
        /// After GenerateTris, only groups that have faces remain.
        /// </summary>
        public List<Evvezo3DGroup> _groups = new List<Evvezo3DGroup>();

        /// <summary>
        /// These three lists are indexed by the 0-based face indices and are set to null once
        /// loading ends.
        /// </summary>
        public List<Vector4> _vertices = new List<Vector4>();
        public List<Vector4> _normals = new List<Vector4>();
        public List<Vector2> _texcoords = new List<Vector2>();

        private List<Evvezo3DMaterials> _mats = new List<Evvezo3DMaterials>();
        /// <summary>
        /// The most recent material library load, awaited before the next one starts and at the end
        /// of LoadFromFile.
        /// </summary>
        private Task _loadMat;

        /// <summary>
        /// Axis-aligned bounds of all v positions, set at the end of ParseFile.
        /// </summary>
        public BoundingBox _bbox = new BoundingBox();
        /// <summary>
        /// Stays at -1 until ParseFile adds the default group.
        /// </summary>
        private int _curGroupIndx = -1;

        /// <summary>
        /// Transparent black unless an EvvezoBgcolor directive sets it.
        /// </summary>
        public Color4 _bgColor = new Color4(0.0f, 0.0f, 0.0f, 0.0f);
        /// <summary>
        /// X, Y and Z rotation in radians from EvvezoInitrot; zero if absent.
        /// </summary>
        public Vector3 _baseRot = new Vector3(0.0f, 0.0f, 0.0f);

        public bool _hasInitialRot = false;
        /// <summary>
        /// Defaults to the Y axis and is replaced only by a EvvezoInitrotvel directive, which
        /// also sets _hasInitialRot.
        /// </summary>
        public Vector3 _initRotAxis = new Vector3(0.0f, 1.0f, 0.0f);
        /// <summary>
        /// Spin rate in radians, set with the axis by EvvezoInitrotvel.
        /// </summary>
        public float _initAngVel;

    }
}
