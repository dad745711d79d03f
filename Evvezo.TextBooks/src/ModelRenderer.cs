/*
 * Loads a 3D model, builds the Direct3D 11 resources to draw it, and draws it once per frame.
 * Initialize awaits the model file, then creates one vertex buffer per model group, the shaders,
 * input layout, sampler, a fallback texture and four constant buffers, and binds the pipeline
 * state that stays fixed. Render draws each group with its material values and textures. Render
 * reads _clock and _model, so Initialize must finish first. _baseModelToWorld holds the committed
 * placement, while _curTransform and _curScaling hold a pending manipulation that CompleteManip
 * folds in; WindowToNormSphere maps window points onto a unit sphere using the half sizes stored
 * by SetDimensions.
 */
using Evvezo.TextBooks.Reader;
using Misc;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.IO;
using CommonDX;
using SharpDX;
using SharpDX.Direct3D;
using SharpDX.Direct3D11;
using SharpDX.DXGI;
using SharpDX.IO;
using SharpDX.WIC;
using Device = SharpDX.Direct3D11.Device;
using Buffer = SharpDX.Direct3D11.Buffer;
using VertexShader = SharpDX.Direct3D11.VertexShader;
using PixelShader = SharpDX.Direct3D11.PixelShader;

namespace Evvezo.TextBooks
{
    /// <summary>
    /// Base class for a model renderer.
    /// </summary>
    public class ModelRenderer : Component
    {
        /// <summary>
        /// Raised at the very end of Initialize, after every resource exists and _isLoaded is set,
        /// so handlers may start rendering.
        /// </summary>
        public event DX3dModelLoadedHandler OnDX3DModelLoaded;
        
        /// <summary>
        /// Initialize binds the first two buffers to vertex shader slots 0 and 1; Render binds the
        /// last two to slots 2 and 3 of both shader stages each frame.
        /// </summary>
        private Buffer _constantBufferNeverChanges;
        private Buffer _constantBufferChangeOnResize;
        private Buffer _constantBufferChangesEveryFrame;
        private Buffer _constantBufferChangesEveryPrim;

        private InputLayout _layout;

        /// <summary>
        /// Index-aligned with _model._groups: entry i holds the vertices of group i, and Render
        /// relies on that pairing.
        /// </summary>
        private List<VertexBufferBinding> _vertexBufferBinding;
        private VertexShader _vertexShader;
        private PixelShader _pixelShader;

        private Evvezo3DModel _model;
        private Matrix _view;
        /// <summary>
        /// Initialize sets this to centre, scale to unit size and base rotation; CompleteManip
        /// multiplies the pending transforms into it.
        /// </summary>
        private Matrix _baseModelToWorld;
        private bool _doneWithInitialRot;
        /// <summary>
        /// Pending rotation and scaling of a manipulation in progress; both are identity when none
        /// is active.
        /// </summary>
        private Matrix _curTransform;
        private Matrix _curScaling;
        private bool _inManip;
        private SamplerState _sampler;
        private ShaderResourceView _textureView;
        /// <summary>
        /// Blank texture bound to any texture slot whose material has no texture, so every slot the
        /// pixel shader samples has a view.
        /// </summary>
        private ShaderResourceView _bogusTextureView;
        private Vector3 _mouseDown;
        private float _winWidth;
        private float _winHeight;
        /// <summary>
        /// Half of the render area, written by SetDimensions and read by WindowToNormSphere as the
        /// window centre.
        /// </summary>
        private float _halfWinWidth;
        private float _halfWinHeight;
        private bool _isDisposed = false;
        private bool _isLoaded = false;
        private float _modelScale = 1.0f;
        private string _modelName;
        private string _prodId;
        private float _inertialVel = 1.0f;
        private Stopwatch _clock;
        /// <summary>
        /// While false and the model defines an initial rotation, Render spins the model with
        /// elapsed time.
        /// </summary>
        private bool _didInitialManip;

        /// <summary>
        /// Independent of _modelName; the loader in Initialize uses the constructor's modelName,
        /// not this property.
        /// </summary>
        public string ModelName { get; set; }

        /// <summary>
        /// Constructor.
        /// </summary>
        public ModelRenderer(string prodId, string modelName)
        {
            // Only plain state is set here; all device resources are created in Initialize.
            _vertexBufferBinding = new List<VertexBufferBinding>();
            _view = Matrix.Identity;
            _baseModelToWorld = Matrix.Identity;
            _curTransform = Matrix.Identity;
            _curScaling = Matrix.Identity;
            _isDisposed = false;
            _isLoaded = false;
            _modelScale = 1.0f;
            _modelName = modelName;
            _prodId = prodId;
        }

        /// <summary>
        /// Finalizer.
        /// </summary>
        ~ModelRenderer()
        {
            // Passing false leaves the Direct3D objects alone and only marks the instance
            // disposed.
            Dispose(false);
        }

        /// <summary>
        /// Implement IDisposable.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        // Implementation of Dispose pattern. 
        private void Dispose(bool disposing)
        {
            // The flag makes repeated Dispose calls do nothing.
            if (!_isDisposed)
            {
                if (disposing)
                {
                    // Dispose of managed objets, if any
                    if (_layout != null)
                    {
                        _layout.Dispose();
                    }
                    if (_vertexShader != null)
                    {
                        _vertexShader.Dispose();
                    }
                    if (_pixelShader != null)
                    {
                        _pixelShader.Dispose();
                    }
                    if (_textureView != null)
                    {
                        _textureView.Dispose();
                    }
                    if (_bogusTextureView != null)
                    {
                        _bogusTextureView.Dispose();
                    }

                    // The constant buffers were passed to ToDispose when created and are only
                    // dropped here, not disposed by this method.
                    _constantBufferNeverChanges = null;
                    _constantBufferChangeOnResize = null;
                    _constantBufferChangesEveryFrame = null;
                    _constantBufferChangesEveryPrim = null;
                    _layout = null;
                    _vertexShader = null;
                    _pixelShader = null;
                    _textureView = null;
                    _bogusTextureView = null;
                    // _clock is still null if Initialize never reached its end.
                    if (_clock != null)
                    {
                        _clock.Stop();
                    }
                }
                _isDisposed = true;
            }
        }

        /// <summary>
        /// Complete the current manipulation and reset transform objects.
        /// </summary>
        private void CompleteManip()
        {
            _inManip = false;
            // With SharpDX row vectors, A * B applies A first, so the committed transform is the
            // old base, then rotation, then scaling, the same product Render draws with.
            _baseModelToWorld = _baseModelToWorld * _curTransform * _curScaling;
            _curTransform = Matrix.Identity;
            _curScaling = Matrix.Identity;
            // Resets the inertia factor for the next manipulation.
            _inertialVel = 1.0f;
        }

        /// <summary>
        /// Initialize the rendering environment.
        /// </summary>
        /// <param name="devices">Device manager instance.</param>
        public virtual async void Initialize(DeviceManager devices)
        {
            // On a repeat call, the constant buffers from the earlier call go to SafeDispose
            // before new ones are created below.
            SafeDispose(ref _constantBufferNeverChanges);
            SafeDispose(ref _constantBufferChangeOnResize);
            SafeDispose(ref _constantBufferChangesEveryFrame);
            SafeDispose(ref _constantBufferChangesEveryPrim);

            var device = devices.DeviceDirect3D;
            var context = devices.ContextDirect3D;
            var featurelevel = device.FeatureLevel;

            // load model from asset files
            _model = new Evvezo3DModel();
            // The load is started before the sampler is built and awaited afterwards, so sampler
            // creation overlaps file reading. Being async void, callers cannot await Initialize;
            // _isLoaded and OnDX3DModelLoaded signal completion.
            var loadFromFileTask = _model.LoadFromFile(_prodId, _modelName, CoordSysHandedness.LeftHanded);
            _sampler = ToDispose(new SamplerState(device, new SamplerStateDescription()
            {
                Filter = Filter.MinMagMipLinear,
                AddressU = TextureAddressMode.Clamp,
                AddressV = TextureAddressMode.Clamp,
                AddressW = TextureAddressMode.Clamp,
                BorderColor = Color.Black,
                ComparisonFunction = Comparison.Never,
                MaximumAnisotropy = 16,
                MipLodBias = 0,
                MinimumLod = 0,
                MaximumLod = float.MaxValue
            }));
            await loadFromFileTask;
            // Materials are associated with groups before LoadResources runs and before Render
            // reads each group's _matDef.
            _model.AssociateMaterials();

            // load resources
            _model.LoadResources(devices, device);

            // turn model verts into vertex buffers to be used for rendering later
            foreach (var oldBinding in _vertexBufferBinding)
            {
                // Vertex buffers from an earlier Initialize are disposed before the list is
                // rebuilt.
                if (oldBinding.Buffer != null)
                {
                    oldBinding.Buffer.Dispose();
                }
            }
            _vertexBufferBinding.Clear();
            foreach (var group in _model._groups)
            {
                // Each group gets its own non-indexed buffer with stride SizeOf<VertexStruct>;
                // Render draws it with the group's vertex count.
                var vertexBuffer = Buffer.Create(device, BindFlags.VertexBuffer, group._verts.ToArray());
                var vertexBufferBinding = new VertexBufferBinding(vertexBuffer, Utilities.SizeOf<VertexStruct>(), 0);
                _vertexBufferBinding.Add(vertexBufferBinding);
            }

            // Both shaders and the blank texture are read from the 3D folder under the application
            // path.
            string assemblyPath = await WindowsStorageWrapperFactory.GetWrapper().GetApplicationPath(); // base path for assembly
            byte[] vertexShaderBytecode = NativeFile.ReadAllBytes(assemblyPath + "\\3D\\VertexShader.fxo");
            _vertexShader = new VertexShader(device, vertexShaderBytecode);

            byte[] pixelShaderBytecode = NativeFile.ReadAllBytes(assemblyPath + "\\3D\\PixelShader.fxo");
            _pixelShader = new PixelShader(device, pixelShaderBytecode);

            // Offsets assume four floats of position (bytes 0–15), four floats of normal (16–31)
            // and two floats of texture coordinate (32–39), 40 bytes that must match the
            // VertexStruct layout.
            _layout = new InputLayout(device, vertexShaderBytecode, new[] 
            {
                new InputElement("POSITION",    0, Format.R32G32B32A32_Float,   0, 0),
                new InputElement("NORMAL",      0, Format.R32G32B32A32_Float,  16, 0),
                new InputElement("TEXCOORD",    0, Format.R32G32_Float,        32, 0),
            });

            var bitmap = TextureLoader.LoadBitmap(devices.WICFactory, assemblyPath + "\\3D\\blank.png");
            var tex = TextureLoader.CreateTexture2DFromBitmap(device, bitmap);
            _bogusTextureView = new ShaderResourceView(device, tex);

            // calculate some matrices we will need
            BoundingBox bbox = _model._bbox;
            Vector3 modelCenter = (bbox.Minimum + bbox.Maximum) / 2.0f;
            Vector3 length = bbox.Maximum - bbox.Minimum;
            // Example: bbox min (-1,0,2), max (3,1,4) gives length (4,1,2), largest side 4 and
            // centre (1,0.5,3); the matrix below moves the centre to the origin and scales by 0.25
            // so the model fits a unit cube.
            float largestSide = (float)Math.Max(Math.Max(Math.Abs(length.X), Math.Abs(length.Y)), Math.Abs(length.Z));
            // A single point or flat-in-all-axes box gives 0, and 1.0f/0 would scale by infinity,
            // so 1 is used instead.
            if (largestSide == 0.0f)
            {
                largestSide = 1.0f;
            }
            // Translation, then uniform scaling, then the model's base yaw, pitch and roll,
            // applied in that order.
            _baseModelToWorld = Matrix.Translation(-modelCenter.X, -modelCenter.Y, -modelCenter.Z) *
                                Matrix.Scaling(1.0f / largestSide, 1.0f / largestSide, 1.0f / largestSide) *
                                Matrix.RotationYawPitchRoll(_model._baseRot[0], _model._baseRot[1], _model._baseRot[2]);
            // Camera sits at z = 1.5 looking at the origin with +Y up, where the unit-sized model
            // is centred.
            _view = Matrix.LookAtRH(new Vector3(0.0f, 0.0f, 1.5f), new Vector3(0.0f, 0.0f, 0.0f), new Vector3(0.0f, 1.0f, 0.0f)); 
            // View, projection and world matrices are all transposed before upload to the shader.
            _view.Transpose();

            // world constant buffers
            _constantBufferNeverChanges = ToDispose(new Buffer(device, Utilities.SizeOf<ConstantBufferNeverChanges>(), ResourceUsage.Default, BindFlags.ConstantBuffer, CpuAccessFlags.None, ResourceOptionFlags.None, 0));
            _constantBufferChangeOnResize = ToDispose(new Buffer(device, Utilities.SizeOf<ConstantBufferChangeOnResize>(), ResourceUsage.Default, BindFlags.ConstantBuffer, CpuAccessFlags.None, ResourceOptionFlags.None, 0));
            _constantBufferChangesEveryFrame = ToDispose(new Buffer(device, Utilities.SizeOf<ConstantBufferChangesEveryFrame>(), ResourceUsage.Default, BindFlags.ConstantBuffer, CpuAccessFlags.None, ResourceOptionFlags.None, 0));
            _constantBufferChangesEveryPrim  = ToDispose(new Buffer(device, Utilities.SizeOf<ConstantBufferChangesEveryPrim>(), ResourceUsage.Default, BindFlags.ConstantBuffer, CpuAccessFlags.None, ResourceOptionFlags.None, 0));

            // initialize pipeline
            context.InputAssembler.InputLayout = _layout;
            context.InputAssembler.PrimitiveTopology = PrimitiveTopology.TriangleList;
            context.VertexShader.SetConstantBuffer(0, _constantBufferNeverChanges);
            context.VertexShader.SetConstantBuffer(1, _constantBufferChangeOnResize);
            context.VertexShader.Set(_vertexShader);

            context.PixelShader.Set(_pixelShader);
            context.PixelShader.SetSampler(0, _sampler);

            // constant buffer that never changes
            ConstantBufferNeverChanges neverChanges = new ConstantBufferNeverChanges();
            // A white light placed at the origin, written once since this buffer is never updated
            // again.
            neverChanges.lightPosition = new Vector4(0.0f, 0.0f, 0.0f, 1.0f);
            neverChanges.lightColor = new Vector4(1.0f, 1.0f, 1.0f, 1.0f);
            context.UpdateSubresource(ref neverChanges, _constantBufferNeverChanges);

            _isLoaded = true;

            // Elapsed time for the initial spin counts from here.
            _clock = Stopwatch.StartNew();

            // notify anyone listening for model loaded event
            if (OnDX3DModelLoaded != null)
                OnDX3DModelLoaded(this, new EventArgs());
        }

        /// <summary>
        /// Set the dimensions of the rendering area.
        /// </summary>
        public void SetDimensions(float width, float height)
        {
            // Render calls this every frame with the render target size, so the half sizes track
            // the current target.
            _winWidth = width;
            _winHeight = height;
            _halfWinWidth = _winWidth / 2.0f;
            _halfWinHeight = _winHeight / 2.0f;
        }

        /// <summary>
        /// Run the per-frame updates and render the scene.
        /// </summary>
        /// <param name="render">TargetBase instance.</param>
        public virtual void Render(TargetBase render)
        {
            //----------------------------------------------
            //                    setup 
            //----------------------------------------------
            float elapsedTime = _clock.ElapsedMilliseconds / 1000.0f;

            DeviceContext1 context = render.DeviceManager.ContextDirect3D;
            SetDimensions(render.RenderTargetSize.Width, render.RenderTargetSize.Height);
            context.Rasterizer.SetViewport(new ViewportF(0.0f, 0.0f, _winWidth, _winHeight));

            // projection matrix (would need recalculation if width or height changed)
            Matrix projection = Matrix.PerspectiveFovRH((float)Math.PI / 4.0f, (float)_winWidth / (float)_winHeight, 0.01f, 100.0f);
            projection.Transpose();

            // setup the outputmerger so that we can render to our texture instead of the default framebuffer
            context.OutputMerger.SetTargets(render.DepthStencilView, render.RenderTargetView);

            // clear the depth buffer and background
            context.ClearDepthStencilView(render.DepthStencilView, DepthStencilClearFlags.Depth, 1.0f, 0);
            context.ClearRenderTargetView(render.RenderTargetView, _model._bgColor);

            // model to world matrix
            Matrix modelToWorld = _baseModelToWorld * _curTransform * _curScaling;
            if (!_didInitialManip && _model._hasInitialRot)
            {
                // The spin angle grows linearly: an angular velocity of 0.5 at 4 seconds rotates 2
                // radians about _initRotAxis, applied after the other transforms.
                modelToWorld *= Matrix.RotationAxis(_model._initRotAxis, _model._initAngVel * elapsedTime);
            }
            modelToWorld.Transpose();

            // constant buffers
            context.VertexShader.SetConstantBuffer(2, _constantBufferChangesEveryFrame);
            context.VertexShader.SetConstantBuffer(3, _constantBufferChangesEveryPrim);
            context.PixelShader.SetConstantBuffer(2, _constantBufferChangesEveryFrame);
            context.PixelShader.SetConstantBuffer(3, _constantBufferChangesEveryPrim);

            // Projection is uploaded every frame, although the buffer is meant for resize changes.
            ConstantBufferChangeOnResize changeOnResize = new ConstantBufferChangeOnResize();
            changeOnResize.projection = projection;
            context.UpdateSubresource(ref changeOnResize, _constantBufferChangeOnResize);

            ConstantBufferChangesEveryFrame changesEveryFrame = new ConstantBufferChangesEveryFrame();
            changesEveryFrame.view = _view;
            context.UpdateSubresource(ref changesEveryFrame, _constantBufferChangesEveryFrame);

            //----------------------------------------------
            //                    render
            //----------------------------------------------
            for (int i = 0; i < _model._groups.Count(); ++i)
            {
                // Index i pairs group i with the binding built for it in Initialize.
                context.InputAssembler.SetVertexBuffers(0, _vertexBufferBinding[i]);

                Evvezo3DMaterialDef matDef = _model._groups[i]._matDef;
                // A group without a material updates neither the per-primitive buffer nor the
                // textures, so it draws with the last world matrix, colours and textures written.
                if (matDef != null)
                {
                    ConstantBufferChangesEveryPrim changesEveryPrim = new ConstantBufferChangesEveryPrim();
                    changesEveryPrim.world = modelToWorld;
                    changesEveryPrim.ambientColor = new Vector4(matDef._ambient, 1.0f);
                    changesEveryPrim.diffuseColor = new Vector4(matDef._diffuse, 1.0f);
                    changesEveryPrim.specularColor = new Vector4(matDef._specular, 1.0f);
                    // The exponent goes in X; Y and Z are filled with 1.
                    changesEveryPrim.specularExponent = new Vector3(matDef._shininess, 1.0f, 1.0f);
                    // Slots 0, 1 and 2 carry ambient, diffuse and normal textures; when one is
                    // missing, the flag is false and the blank texture fills the slot.
                    if (matDef._textures[0] != null)
                    {
                        changesEveryPrim.ambientTex = true;
                        context.PixelShader.SetShaderResource(0, matDef._textures[0]);
                    }
                    else
                    {
                        changesEveryPrim.ambientTex = false;
                        context.PixelShader.SetShaderResource(0, _bogusTextureView);
                    }
                    if (matDef._textures[1] != null)
                    {
                        changesEveryPrim.diffuseTex = true;
                        context.PixelShader.SetShaderResource(1, matDef._textures[1]);
                    }
                    else
                    {
                        changesEveryPrim.diffuseTex = false;
                        context.PixelShader.SetShaderResource(1, _bogusTextureView);
                    }
                    if (matDef._textures[2] != null)
                    {
                        changesEveryPrim.normalTex = true;
                        context.PixelShader.SetShaderResource(2, matDef._textures[2]);
                    }
                    else
                    {
                        changesEveryPrim.normalTex = false;
                        context.PixelShader.SetShaderResource(2, _bogusTextureView);
                    }
                    // Bump texturing is always off here.
                    changesEveryPrim.bumpTex = false;
                    context.UpdateSubresource(ref changesEveryPrim, _constantBufferChangesEveryPrim);
                }
                // Draws the group's vertices as a non-indexed triangle list from vertex 0.
                context.Draw(_model._groups[i]._verts.Count(), 0);
            }
        }

        /// <summary>
        /// Convert screen coords to normalized sphere.
        /// </summary>
        private Vector3 WindowToNormSphere(float xpos, float ypos)
        {
            // The smaller half size sets the sphere radius in pixels, so the sphere fits the
            // window in both directions.
            float diam = Math.Min(_halfWinWidth, _halfWinHeight);

            Vector3 pt = new Vector3();
            Vector2 p = new Vector2();
            p.X = pt.X = (xpos - _halfWinWidth) / diam;
            // Window y grows downward, so it is negated to make up positive.
            p.Y = pt.Y = -(ypos - _halfWinHeight) / diam;

            float temp = (p.X * p.X + p.Y * p.Y);
            // Inside r² = 0.5 the point lies on the unit sphere; outside it lies on the sheet z =
            // 1/(2r). At r² = 0.5 both give about 0.707, so the surface is continuous. Example:
            // 800×600 window, point (700,300) gives x = 1, y = 0, r² = 1 and z = 0.5.
            if (temp > 0.5f)
            {
                pt.Z = (float)(1.0 / (2.0 * Math.Sqrt(temp)));
            }
            else
            {
                pt.Z = (float)Math.Sqrt(1 - temp);
            }
            // Normalizing gives a unit vector for both branches; the example becomes about (0.894,
            // 0, 0.447), and the window centre maps to (0, 0, 1).
            pt.Normalize();
            return pt;
        }
    }
}
