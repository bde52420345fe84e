/*
 * Interfaces for list entries: highlight-and-select, and a read-write selected flag.
 */
namespace PixelEngine
{
	public interface IUISelectable
	{
		bool IsHighLighted { set; }
		void Select();
	}
	
	public interface IFlipListItem
	{
		bool IsSelected { get; set; }
	}
}
