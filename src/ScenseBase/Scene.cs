namespace ScenseBase
{
    public class Scene
    {
        public const float PI = (float)System.Math.PI;
    }
}
