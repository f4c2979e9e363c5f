namespace Evrerio_DOTNET_WM.wm.com.evrerio.me.client_modules.dotnet.wm
{
    /// <summary>
    /// How AlphaBlend mixes the source into the destination (the Win32 BLENDFUNCTION).
    /// </summary>
    public struct BlendFunction
    {
        /// <summary>
        /// Only AC_SRC_OVER (0) exists.
        /// </summary>
        public byte BlendOp;

        /// <summary>
        /// Must be 0.
        /// </summary>
        public byte BlendFlags;

        /// <summary>
        /// Opacity of the whole source, 0..255.
        /// </summary>
        public byte SourceConstantAlpha;

        /// <summary>
        /// 0: only the constant alpha is used; AC_SRC_ALPHA (1): the source's own alpha too.
        /// </summary>
        public byte AlphaFormat;
    }
}
