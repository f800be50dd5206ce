namespace ZalveTix.DesktopUi
{
    // Eine vom Spieler im Band-Editor angelegte Band
    internal sealed class CustomBand
    {
        /// <summary>
        /// Tag and Level are indices into CustomBandStore's tag and level tables.
        /// </summary>
        public int Tag;
        public int Level;
        public string Name = "";
        public string Logo = "";
    }
}
