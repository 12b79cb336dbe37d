namespace GlobalDefines
{
    public enum AMMO
    {
        /// <summary>
        /// Numbering starts at 0, so NUM_AMMOS equals the number of real ammo types.
        /// </summary>
        LASER_BLUE = 0,
        LASER_GREEN,
        LASER_RED,
        LASER_LARGE_BLUE,
        LASER_LARGE_GREEN,
        LASER_LARGE_RED,
        LASER_MASSIVE_BLUE,     //  Blue laser that fills a tunnel - ?
        LASER_MASSIVE_GREEN,    //  Green laser that fills a tunnel - ?
        LASER_MASSIVE_RED,      //  B-wing ammo
        /// <summary>
        /// 9; the invalid value doubles as the count, so new ammo must go above it.
        /// </summary>
        INVALID_AMMO,
        NUM_AMMOS	 = INVALID_AMMO
    }
}
