/*
 * Combinable tile flags held in bits 24, 25 and 26, which leaves the lower 24 bits clear.
 */
using System;

[Flags]
public enum tk2dTileFlags
{
    None = 0,
    FlipX = 1 << 24,
    FlipY = 1 << 25,
    Rot90 = 1 << 26
}
