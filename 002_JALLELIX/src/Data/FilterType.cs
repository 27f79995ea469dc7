/*
 * Bit flags for filtering by attribute. All is 7, the three bits combined.
 */
using System;

namespace JALLELIX.Data
{
    [Flags]
    public enum FilterType
    {
        None    = 0 << 0,
		Arts	= 1 << 0,
        Science	= 1 << 1,
        Physical = 1 << 2,
        All     = (Arts | Science | Physical),
    }
}
