/*
 * Browse subclass whose DoitOnTrier override returns true unconditionally.
 */
namespace Browse
{
    public class BrowseForceTri : Browse
    {
        public override bool DoitOnTrier()
        {
            return true;
        }

    }
}
