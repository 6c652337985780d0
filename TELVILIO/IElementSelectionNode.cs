/*
 * Exposes the elements currently selected at a node as a non-generic list.
 */
using System.Collections;

namespace TELVILIO {
	public interface IElementSelectionNode {
		IList SelectedElements {
			get;
		}
	}
}
