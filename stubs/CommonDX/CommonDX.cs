// Stand-in for CommonDX, the Direct3D host library of the SharpDX samples (not a package): the device manager,
// the render target base, the WIC texture loader and the dispose helpers the 3D renderer calls, over SharpDX 4.
using System;
using SharpDX;
using SharpDX.Direct3D;
using SharpDX.Direct3D11;
using SharpDX.DXGI;
using SharpDX.WIC;
using Device = SharpDX.Direct3D11.Device;

namespace CommonDX
{
    /// <summary>
    /// Keeps the objects a component creates and disposes them when it asks.
    /// </summary>
    public abstract class Component
    {
        private readonly DisposeCollector _collector = new DisposeCollector();

        protected T ToDispose<T>(T toDispose)
        {
            return _collector.Collect(toDispose);
        }

        protected void SafeDispose<T>(ref T toDispose) where T : class
        {
            if (toDispose != null)
            {
                _collector.RemoveAndDispose(ref toDispose);
            }
        }
    }

    /// <summary>
    /// The Direct3D 11.1 device, its immediate context and the WIC factory.
    /// </summary>
    public class DeviceManager : IDisposable
    {
        public DeviceManager()
        {
            using (var device = new Device(DriverType.Hardware, DeviceCreationFlags.BgraSupport))
            {
                DeviceDirect3D = device.QueryInterface<SharpDX.Direct3D11.Device1>();
            }
            ContextDirect3D = DeviceDirect3D.ImmediateContext1;
            WICFactory = new ImagingFactory2();
        }

        public SharpDX.Direct3D11.Device1 DeviceDirect3D { get; private set; }
        public DeviceContext1 ContextDirect3D { get; private set; }
        public ImagingFactory2 WICFactory { get; private set; }

        public void Dispose()
        {
            WICFactory.Dispose();
            ContextDirect3D.Dispose();
            DeviceDirect3D.Dispose();
        }
    }

    /// <summary>
    /// A surface to render to: its views and size.
    /// </summary>
    public abstract class TargetBase
    {
        public DeviceManager DeviceManager { get; protected set; }
        public Size2F RenderTargetSize { get; protected set; }
        public RenderTargetView RenderTargetView { get; protected set; }
        public DepthStencilView DepthStencilView { get; protected set; }
    }

    public static class TextureLoader
    {
        /// <summary>
        /// Decodes an image file into 32-bit premultiplied RGBA.
        /// </summary>
        public static BitmapSource LoadBitmap(ImagingFactory2 factory, string filename)
        {
            using (var decoder = new BitmapDecoder(factory, filename, DecodeOptions.CacheOnDemand))
            {
                var converter = new FormatConverter(factory);
                converter.Initialize(decoder.GetFrame(0), PixelFormat.Format32bppPRGBA, BitmapDitherType.None, null, 0.0, BitmapPaletteType.Custom);
                return converter;
            }
        }

        public static Texture2D CreateTexture2DFromBitmap(Device device, BitmapSource bitmapSource)
        {
            int stride = bitmapSource.Size.Width * 4;
            using (var buffer = new DataStream(bitmapSource.Size.Height * stride, true, true))
            {
                bitmapSource.CopyPixels(stride, buffer);
                return new Texture2D(device, new Texture2DDescription
                {
                    Width = bitmapSource.Size.Width,
                    Height = bitmapSource.Size.Height,
                    ArraySize = 1,
                    BindFlags = BindFlags.ShaderResource,
                    Usage = ResourceUsage.Immutable,
                    CpuAccessFlags = CpuAccessFlags.None,
                    Format = Format.R8G8B8A8_UNorm,
                    MipLevels = 1,
                    OptionFlags = ResourceOptionFlags.None,
                    SampleDescription = new SampleDescription(1, 0),
                }, new DataRectangle(buffer.DataPointer, stride));
            }
        }
    }
}
