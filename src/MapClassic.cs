public class MapClassic : Map
{
}
