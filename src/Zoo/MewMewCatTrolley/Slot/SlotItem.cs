/*
 * Five slot item kinds, numbered zero to four in declaration order.
 */
namespace Zoo.MewMewCatTrolley.Slot {
	public enum SlotItem {
		Muteki = 0,
		Jet = 1,
		Men = 2,
		Menlot = 3,
		Missile = 4,
	}
}
