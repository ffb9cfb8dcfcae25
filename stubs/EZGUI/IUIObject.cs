// Stand-in for EZ GUI's IUIObject: a control that receives input.
public interface IUIObject : IEZDragDrop
{
}
