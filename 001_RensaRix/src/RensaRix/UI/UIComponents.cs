/*
 * Holds small UI helpers. ViewableMenu is a menu item that holds an ordered list of child items in
 * an untyped ArrayList, exposed as a generic collection. MenuEnumerator wraps the list's
 * enumerator to yield typed items. HighlightViewable, when enabled, draws a 3 px rectangle in its
 * colour, red by default, around its absolute bounds.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using RensaRix.UI;
using com.evrerio.me.client_modules.shared;
using com.evrerio.me.client_modules.shared.gui;

namespace RensaRix.UI {
	public class ViewableMenu : ViewableMenuItem, ICollection<ViewableMenuItem>, ICloneable {
	
		private ArrayList list;

		public ViewableMenu() {
			list = new ArrayList();
		}

		public ViewableMenuItem this[int index] {
			// The as cast yields null for an element that is not a ViewableMenuItem.
			get { return list[index] as ViewableMenuItem; }
			set { list[index] = value; }
		}

		public void Add(ViewableMenuItem item) {
			list.Add(item);
		}
		
		public void Merge(ViewableMenuItem item) {
			// Flattens one level: a submenu's items are appended one by one, not the submenu
			// itself. Any other item is appended as it is.
			if(item is ViewableMenu) {
				ViewableMenu menu = item as ViewableMenu;
				for(int i = 0; i < menu.Count; i++) {
					this.Add(menu[i]);
				}
			} else {
				this.Add(item);
			}
		}

		public void Clear() {
			list.Clear();
		}

		public bool Contains(ViewableMenuItem item) {
			return list.Contains(item);
		}

		public void CopyTo(ViewableMenuItem[] array, int arrayIndex) {
			list.CopyTo(array, arrayIndex);
		}

		public int Count {
			get { return list.Count; }
		}

		public bool IsReadOnly {
			get { return list.IsReadOnly; }
		}

		/// <summary>
		/// Removes the first occurrence and reports whether one was found.
		/// </summary>
		public bool Remove(ViewableMenuItem item) {
			if(list.Contains(item)) {
				list.Remove(item);
				return true;
			} else return false;
		}

		public IEnumerator<ViewableMenuItem> GetEnumerator() {
			return new MenuEnumerator(list.GetEnumerator());
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
			return list.GetEnumerator();
		}

		public object Clone() {
			// Makes a shallow copy: the list is new but holds the same item objects, and Title is
			// the only item property copied.
			return new ViewableMenu() { Title = this.Title, list = (list.Clone() as ArrayList) };
		}
	}

	class MenuEnumerator : IEnumerator<ViewableMenuItem> {
		IEnumerator enumerator;

		public MenuEnumerator(IEnumerator menuEnum) {
			this.enumerator = menuEnum;
		}

		public ViewableMenuItem Current {
			get { return enumerator.Current as ViewableMenuItem; }
		}

		public void Dispose() {
			// Dispose resets the wrapped enumerator and ignores the InvalidOperationException it
			// throws once the list has changed.
			try {
				enumerator.Reset();
			} catch(InvalidOperationException) {
			}
		}

		public bool MoveNext() {
			return enumerator.MoveNext();
		}

		public void Reset() {
			enumerator.Reset();
		}

		object IEnumerator.Current {
			get { return enumerator.Current; }
		}
	}

	// ein einfaches Viewable zur Markierung eines anderen, Grafikausgabe nach aAbsoluteBounds
	public class HighlightViewable: AViewable{
		
		bool enabled;
		Color color;
		
		public HighlightViewable() {
			color = Color.Red;	
		}

		public bool Enabled{
			get{ return enabled; }
			set{ enabled = value; }
		}

		public Color Color {
			get { return color; }
			set { color = value; }
		}

		// Viewable
		public override void paint(Graphics gxOff, Rectangle clip) {
			if(enabled)
				gxOff.DrawRectangle(new Pen(color, 3.0f), AbsoluteBounds);
		}
	}
}
