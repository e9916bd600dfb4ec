// Stand-in for the uniSWF Flash-clip renderer (pumpkin.text): a text field holds its text.
using pumpkin.display;

namespace pumpkin.text {
	public class TextField : DisplayObject {
		public string text = "";
	}
}
