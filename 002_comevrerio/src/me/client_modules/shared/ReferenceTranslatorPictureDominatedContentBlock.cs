/*
 * Shows a PushEvent's description through a picture-dominated content block, keeping only the
 * character ranges that a wrapped reference block marks out. The description is built on the first
 * getDescription call and passed to setDescription, and the icon URL is read straight from the
 * event's presentation. Serializing or deserializing throws, so the block can exist only in
 * memory. Equality and hashing combine the base class result with the wrapped block and the event.
 */
using System;
using System.Text;
using com.evrerio.me.client_modules.shared.gui;
using com.evrerio.me.shared.events;
using com.evrerio.me.shared.io;

namespace com.evrerio.me.client_modules.shared {
public class ReferenceTranslatorPictureDominatedContentBlock : com.evrerio.me.shared.events.PictureDominatedContentBlock {

	private PushEvent sourceEvent;
	private com.evrerio.me.shared.events.ReferenceContentBlock encapsulatedBlock;
	private bool parsed;

	public ReferenceTranslatorPictureDominatedContentBlock(PushEvent sourceEvent, com.evrerio.me.shared.events.ReferenceContentBlock encapsulatedBlock) {
		this.sourceEvent = sourceEvent;
		this.encapsulatedBlock = encapsulatedBlock;
	}

	/// <summary>
	/// If either index array is null or empty, the whole decoded description is used. Otherwise
	/// starts and stops are paired by position, up to the shorter array, and the selected pieces
	/// are joined in order.
	/// </summary>
	private void parse() {
		short[] starts = encapsulatedBlock.StartIndices;
		short[] stops = encapsulatedBlock.StopIndices;
		if (starts == null || stops == null || starts.Length < 1 || stops.Length < 1) {
			setDescription(Utilities.html2unicode(sourceEvent.Presentation.Desc));
		} else {
			String text = Utilities.html2unicode(sourceEvent.Presentation.Desc);
			int textLen = text.Length;
			StringBuilder sb = new StringBuilder();
			for (int count = Math.Min(starts.Length, stops.Length), j = 0; j < count; j++) {
				// Indices are clamped to the text length. With text length 10, start 8 and stop 15
				// keep characters 8 to 9. Empty, reversed or negative ranges are skipped.
				int start = Math.Min(textLen, starts[j]);
				int stop = Math.Min(textLen, stops[j]);
				if (stop > start && start >= 0 && stop >= 0) {
					sb.Append(text.Substring(start, (stop) - (start)));
				}
			}
			setDescription(sb.ToString());
		}
		// Set only after setDescription, so later getDescription calls return the stored text
		// without parsing again.
		parsed = true;
	}

	public override String getDescription() {
		if (!parsed) {
			parse();
		}
		return base.getDescription();
	}

	public override String getIconUrl() {
		return sourceEvent.Presentation.IconUrl;
	}

	public override void deserialize(com.evrerio.me.shared.io.PBSerialisor s) {
		throw new SystemException("Tried to deserialize a ReferenceTranslatorContentBlock!");
	}

	public override void serialize(com.evrerio.me.shared.io.PBSerialisor s) {
		throw new SystemException("Tried to serialize a ReferenceTranslatorContentBlock!");
	}

	public override void v1SkipAware() {
	}

	public override int GetHashCode() {
		int prime = 31;
		int result = base.GetHashCode();
		result = prime * result + ((encapsulatedBlock == null) ? 0 : encapsulatedBlock.GetHashCode());
		result = prime * result + ((sourceEvent == null) ? 0 : sourceEvent.GetHashCode());
		return result;
	}

	public override bool Equals(object obj) {
		if (this == obj) {
			return true;
		}
		if (!base.Equals(obj)) {
			return false;
		}
		if (GetType() != obj.GetType()) {
			return false;
		}
		ReferenceTranslatorPictureDominatedContentBlock other = (ReferenceTranslatorPictureDominatedContentBlock) obj;
		if (encapsulatedBlock == null) {
			if (other.encapsulatedBlock != null) {
				return false;
			}
		} else if (!encapsulatedBlock.Equals(other.encapsulatedBlock)) {
			return false;
		}
		if (sourceEvent == null) {
			if (other.sourceEvent != null) {
				return false;
			}
		} else if (!sourceEvent.Equals(other.sourceEvent)) {
			return false;
		}
		return true;
	}
}
}
