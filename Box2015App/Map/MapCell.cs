namespace Box2015App.Map
{
    /// <summary>
    /// The item type that Map2DView's binding sources name.
    /// </summary>
    public class MapCell
    {
    }
}
