namespace ZalveTix
{
    /// <summary>
    /// Die Standard-3D-Szene im Spiel: der Campingplatz.
    /// </summary>
    public class CampsiteView3DControl : LogisticsScene3DControl
    {
    }
}
