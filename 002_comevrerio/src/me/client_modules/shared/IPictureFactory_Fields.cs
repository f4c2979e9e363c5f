/*
 * Defines sbyte codes 0, 1 and 2 that tag picture data as JPG, PNG or GIF.
 */
using sys = System;
namespace com.evrerio.me.client_modules.shared
{
public struct IPictureFactory_Fields
{
    public static readonly sbyte IMAGE_TYPE_JPG = (sbyte) (0);
    public static readonly sbyte IMAGE_TYPE_PNG = (sbyte) (1);
    public static readonly sbyte IMAGE_TYPE_GIF = (sbyte) (2);
}
}
