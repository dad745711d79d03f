using System;
using System.Runtime.InteropServices;
using SharpDX;
using SharpDX.Mathematics.Interop;

namespace Evvezo.TextBooks
{
    public delegate void DX3dModelLoadedHandler(object sender, EventArgs e);

    /// <summary>
    /// The MTL "illum" values.
    /// </summary>
    public enum Evvezo3DIllumModel
    {
        ColorOnAmbientOff = 0,
        ColorOnAmbientOn = 1,
        HighlightOn = 2,
        ReflectionOnRayTraceOn = 3,
        GlassOnRayTraceOn = 4,
        FresnelOnRayTraceOn = 5,
        RefractionOnFresnelOffRayTraceOn = 6,
        RefractionOnFresnelOnRayTraceOn = 7,
        ReflectionOnRayTraceOff = 8,
        GlassOnRayTraceOff = 9,
        ShadowsOnInvisibleSurfaces = 10
    }

    /// <summary>
    /// One vertex as the input layout reads it: position at 0, normal at 16, texture coordinate at 32.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct VertexStruct
    {
        public Vector4 _vertex;
        public Vector4 _normal;
        public Vector2 _texcoord;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct ConstantBufferNeverChanges
    {
        public Vector4 lightPosition;
        public Vector4 lightColor;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct ConstantBufferChangeOnResize
    {
        public Matrix projection;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct ConstantBufferChangesEveryFrame
    {
        public Matrix view;
    }

    /// <summary>
    /// The flags are 4-byte HLSL bools; the size is rounded up to the 16 bytes a constant buffer needs.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 144)]
    public struct ConstantBufferChangesEveryPrim
    {
        public Matrix world;
        public Vector4 ambientColor;
        public Vector4 diffuseColor;
        public Vector4 specularColor;
        public Vector3 specularExponent;
        public RawBool ambientTex;
        public RawBool diffuseTex;
        public RawBool normalTex;
        public RawBool bumpTex;
    }
}
