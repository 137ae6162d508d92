// Stand-in for a UI snap-scroll component (outside code, not rebuilt): vertical snap of the parent ScrollRect's items.
public class ScrollSnapVertical : ScrollSnapBase
{
    protected override int Axis => 1;
}
