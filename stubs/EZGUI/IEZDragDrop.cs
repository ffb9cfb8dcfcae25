// Stand-in for EZ GUI's IEZDragDrop: an object that can take part in drag and drop.
public interface IEZDragDrop
{
}
