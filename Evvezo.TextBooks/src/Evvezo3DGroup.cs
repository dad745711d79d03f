/*
 * Collects the faces that share a name and material and flattens them into one vertex list ready
 * for a vertex buffer.
 */
using System.Collections.Generic;
using Misc;
using SharpDX;

namespace Evvezo.TextBooks
{
    class Evvezo3DGroup
    {
        public string _name;
        public string _material;
        public Evvezo3DMaterialDef _matDef;
        public List<Evvezo3DFace> _faces = new List<Evvezo3DFace>();
        public List<VertexStruct> _verts = new List<VertexStruct>();


        /// <summary>
        /// Appends each face's triangles to _verts in face order without clearing it first, so
        /// repeated calls add the vertices again.
        /// </summary>
        public void GenerateVertexBuffer(
            CoordSysHandedness hand,
            List<Vector4> vertices,
            List<Vector4> normals,
            List<Vector2> texcoords
           )
        {
            foreach (var f in _faces)
            {
                f.GenerateVertexBuffer(hand, vertices, normals, texcoords, _verts);
            }
        }
    }
}
