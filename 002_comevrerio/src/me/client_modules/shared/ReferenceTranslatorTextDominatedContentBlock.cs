using System;
using System.Text;
using com.evrerio.me.client_modules.shared.gui;

namespace com.evrerio.me.client_modules.shared {
/// <summary>
/// Client-only text block that shows the parts of its event's description named by a
/// reference block; it never goes over the wire, so both serialization methods throw.
/// </summary>
public class ReferenceTranslatorTextDominatedContentBlock : com.evrerio.me.shared.events.TextDominatedContentBlock {

	private PushEvent sourceEvent;
	private com.evrerio.me.shared.events.ReferenceContentBlock encapsulatedBlock;
	private bool parsed;

	public ReferenceTranslatorTextDominatedContentBlock(PushEvent sourceEvent, com.evrerio.me.shared.events.ReferenceContentBlock encapsulatedBlock) {
		this.sourceEvent = sourceEvent;
		this.encapsulatedBlock = encapsulatedBlock;
	}

	/// <summary>
	/// Same cutting as the picture-dominated translator: no ranges means the whole decoded
	/// description; ranges are clamped to the text, and empty or negative ones are skipped.
	/// </summary>
	private void parse() {
		short[] starts = encapsulatedBlock.StartIndices;
		short[] stops = encapsulatedBlock.StopIndices;
		String text = Utilities.html2unicode(sourceEvent.Presentation == null ? "" : sourceEvent.Presentation.Desc);
		if (starts == null || stops == null || starts.Length < 1 || stops.Length < 1) {
			setDescription(text);
		} else {
			int textLen = text.Length;
			StringBuilder sb = new StringBuilder();
			for (int count = Math.Min(starts.Length, stops.Length), j = 0; j < count; j++) {
				int start = Math.Min(textLen, starts[j]);
				int stop = Math.Min(textLen, stops[j]);
				if (stop > start && start >= 0) {
					sb.Append(text.Substring(start, stop - start));
				}
			}
			setDescription(sb.ToString());
		}
		parsed = true;
	}

	public override String getDescription() {
		if (!parsed) {
			parse();
		}
		return base.getDescription();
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
		ReferenceTranslatorTextDominatedContentBlock other = (ReferenceTranslatorTextDominatedContentBlock) obj;
		return object.Equals(encapsulatedBlock, other.encapsulatedBlock) && object.Equals(sourceEvent, other.sourceEvent);
	}
}
}
