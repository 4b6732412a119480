/*
 * Proximity blocks hold a touch flag that can be set only inside this assembly and raise
 * TouchStatusChanged through an overridable hook; subclasses define PerformCompensation.
 */
namespace Zendeza.Models.Blocks
{
    public class ZendezaBlockBase
    {
    }

    public abstract class ProximityBlock : ZendezaBlockBase
    {
        public event ZendezaEventHandler TouchStatusChanged;

        bool _BTouch = false;
        public bool TouchStatus
        {
            get { return _BTouch; }
            internal set { _BTouch = value; }
        }

        public abstract bool PerformCompensation();

        public virtual void OnTouchStatusChanged(ZendezaEventArgs e)
        {
            // Raising a null event would throw, so with no subscribers nothing is called.
            if (TouchStatusChanged != null)
                TouchStatusChanged(this, e);
        }
    }
}
