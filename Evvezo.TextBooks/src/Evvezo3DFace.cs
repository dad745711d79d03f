/*
 * Stores one polygon of a mesh as three parallel index arrays, one entry per corner, pointing into
 * shared position, normal and texture-coordinate lists, and expands it into triangles.
 * GenerateTriList appends the corner indices to three caller-owned index lists, while
 * GenerateVertexBuffer looks the indices up and appends whole VertexStruct entries to a
 * caller-owned list. Both emit a triangle as is, split a quad into two triangles sharing corners 0
 * and 2, and emit nothing for any other corner count. The handedness argument picks the winding:
 * Right keeps the stored corner order, any other value reverses it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Misc;
using SharpDX;

namespace Evvezo.TextBooks
{
    // used to define a single triangle or quad in a Polygon
    class Evvezo3DFace
    {
        /// <summary>
        /// Position indices, one per corner; the length of this array is the corner count both
        /// generators branch on, and the other two arrays are read at the same positions, so they
        /// must be at least as long.
        /// </summary>
        public int[] _vindices;
        public int[] _nindices;
        public int[] _tindices;

        /// <summary>
        /// Defaults to a triangle; the arrays are public, so the caller fills them after
        /// construction.
        /// </summary>
        public Evvezo3DFace()
        {
            _vindices = new int[3];
            _nindices = new int[3];
            _tindices = new int[3];
        }

        /// <summary>
        /// Sizes all three arrays to numVerts, but only 3 and 4 produce output in the generators.
        /// </summary>
        public Evvezo3DFace(uint numVerts)
        {
            _vindices = new int[numVerts];
            _nindices = new int[numVerts];
            _tindices = new int[numVerts];
        }

        /// <summary>
        /// Appends three indices per triangle to each list, in the same order in all three, so
        /// entry k of every list describes the same corner. Example, right-handed quad with
        /// _vindices {4,5,6,7}: vertIndices gains 4,5,6,4,6,7.
        /// </summary>
        public void GenerateTriList(
            List<int> vertIndices,
            List<int> normIndices,
            List<int> texIndices,
            CoordSysHandedness hand)
        {
            int numVerts = _vindices.Count();
            
            // Right keeps each triangle's corners in stored order.
            if (hand == CoordSysHandedness.Right)
            {
                if (numVerts == 3 || numVerts == 4)
                {
                    for (int i = 0; i < 3; i++)
                    {
                        vertIndices.Add(_vindices[i]);
                        normIndices.Add(_nindices[i]);
                        texIndices.Add(_tindices[i]);
                    }
                }

                // The quad's second triangle reuses corners 0 and 2, fanning out from corner 0.
                if (numVerts == 4)
                {
                    vertIndices.Add(_vindices[0]);
                    normIndices.Add(_nindices[0]);
                    texIndices.Add(_tindices[0]);

                    vertIndices.Add(_vindices[2]);
                    normIndices.Add(_nindices[2]);
                    texIndices.Add(_tindices[2]);

                    vertIndices.Add(_vindices[3]);
                    normIndices.Add(_nindices[3]);
                    texIndices.Add(_tindices[3]);
                }
            }
            else
            {
                // Any other handedness swaps the last two corners of each triangle, reversing the
                // winding: the same quad gives 4,6,5 then 4,7,6.
                if (numVerts == 3 || numVerts == 4)
                {
                    vertIndices.Add(_vindices[0]);
                    normIndices.Add(_nindices[0]);
                    texIndices.Add(_tindices[0]);

                    vertIndices.Add(_vindices[2]);
                    normIndices.Add(_nindices[2]);
                    texIndices.Add(_tindices[2]);

                    vertIndices.Add(_vindices[1]);
                    normIndices.Add(_nindices[1]);
                    texIndices.Add(_tindices[1]);
                }

                if (numVerts == 4)
                {
                    vertIndices.Add(_vindices[0]);
                    normIndices.Add(_nindices[0]);
                    texIndices.Add(_tindices[0]);

                    vertIndices.Add(_vindices[3]);
                    normIndices.Add(_nindices[3]);
                    texIndices.Add(_tindices[3]);

                    vertIndices.Add(_vindices[2]);
                    normIndices.Add(_nindices[2]);
                    texIndices.Add(_tindices[2]);
                }
            }
        }

        /// <summary>
        /// Builds complete vertices instead of indices, appending three VertexStruct values per
        /// triangle to vertexBuffer in the same corner orders as GenerateTriList, so the result can
        /// be drawn without an index buffer. The stored indices are used directly as zero-based
        /// positions in the three lists.
        /// </summary>
        public void GenerateVertexBuffer(
            CoordSysHandedness hand,
            List<Vector4> vertices,
            List<Vector4> normals,
            List<Vector2> texcoords,
            List<VertexStruct> vertexBuffer)
        {
            int numVerts = _vindices.Count();
            bool hasTex = true;
            bool hasNorm = true;

            // Fallbacks used when a whole attribute list is empty: texture coordinate (0,0) and
            // normal (1,0,0,0).
            Vector2 nohastexcoord = new Vector2(0.0f, 0.0f);
            Vector4 nohasnormal = new Vector4(1.0f, 0.0f, 0.0f, 0.0f);

            // Only an empty list selects the fallback; with a non-empty list every index must be
            // in range, or the List indexer throws.
            if (texcoords.Count() == 0)
            {
                hasTex = false;
            }

            if (normals.Count == 0)
            {
                hasNorm = false;
            }

            if (hand == CoordSysHandedness.Right)
            {
                if (numVerts == 3 || numVerts == 4)
                {
                    for (int i = 0; i < 3; i++)
                    {
                        // Each field of the local struct is assigned before Add, since Add stores
                        // a copy of it.
                        VertexStruct v;
                        v._vertex = vertices[_vindices[i]];
                        v._normal = (hasNorm) ? normals[_nindices[i]] : nohasnormal;
                        v._texcoord = (hasTex) ? texcoords[_tindices[i]] : nohastexcoord;
                        vertexBuffer.Add(v);
                    }
                }

                // Second quad triangle, corners 0, 2, 3.
                if (numVerts == 4)
                {
                    VertexStruct v0;
                    v0._vertex = vertices[_vindices[0]];
                    v0._normal = (hasNorm) ? normals[_nindices[0]] : nohasnormal;
                    v0._texcoord = (hasTex) ? texcoords[_tindices[0]] : nohastexcoord;
                    vertexBuffer.Add(v0);

                    VertexStruct v2;
                    v2._vertex = vertices[_vindices[2]];
                    v2._normal = (hasNorm) ? normals[_nindices[2]] : nohasnormal;
                    v2._texcoord = (hasTex) ? texcoords[_tindices[2]] : nohastexcoord;
                    vertexBuffer.Add(v2);

                    VertexStruct v3;
                    v3._vertex = vertices[_vindices[3]];
                    v3._normal = (hasNorm) ? normals[_nindices[3]] : nohasnormal;
                    v3._texcoord = (hasTex) ? texcoords[_tindices[3]] : nohastexcoord;
                    vertexBuffer.Add(v3);
                }
            }
            else
            {
                // Reversed winding: corners 0, 2, 1, then 0, 3, 2 for a quad.
                if (numVerts == 3 || numVerts == 4)
                {
                    VertexStruct v0;
                    v0._vertex = vertices[_vindices[0]];
                    v0._normal = (hasNorm) ? normals[_nindices[0]] : nohasnormal;
                    v0._texcoord = (hasTex) ? texcoords[_tindices[0]] : nohastexcoord;
                    vertexBuffer.Add(v0);

                    VertexStruct v2;
                    v2._vertex = vertices[_vindices[2]];
                    v2._normal = (hasNorm) ? normals[_nindices[2]] : nohasnormal;
                    v2._texcoord = (hasTex) ? texcoords[_tindices[2]] : nohastexcoord;
                    vertexBuffer.Add(v2);

                    VertexStruct v1;
                    v1._vertex = vertices[_vindices[1]];
                    v1._normal = (hasNorm) ? normals[_nindices[1]] : nohasnormal;
                    v1._texcoord = (hasTex) ? texcoords[_tindices[1]] : nohastexcoord;
                    vertexBuffer.Add(v1);
                }

                if (numVerts == 4)
                {
                    VertexStruct v0;
                    v0._vertex = vertices[_vindices[0]];
                    v0._normal = (hasNorm) ? normals[_nindices[0]] : nohasnormal;
                    v0._texcoord = (hasTex) ? texcoords[_tindices[0]] : nohastexcoord;
                    vertexBuffer.Add(v0);

                    VertexStruct v3;
                    v3._vertex = vertices[_vindices[3]];
                    v3._normal = (hasNorm) ? normals[_nindices[3]] : nohasnormal;
                    v3._texcoord = (hasTex) ? texcoords[_tindices[3]] : nohastexcoord;
                    vertexBuffer.Add(v3);

                    VertexStruct v2;
                    v2._vertex = vertices[_vindices[2]];
                    v2._normal = (hasNorm) ? normals[_nindices[2]] : nohasnormal;
                    v2._texcoord = (hasTex) ? texcoords[_tindices[2]] : nohastexcoord;
                    vertexBuffer.Add(v2);
                }
            }
        }
    }
}
