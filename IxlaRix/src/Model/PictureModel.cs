/*
 * Pairs an image path with the angle it is currently rotated by.
 */
namespace IxlaRix.Model
{
    public class PictureModel
    {
        public string Path { get; set; }
        public int CurrentAngle { get; set; }
    }
}
