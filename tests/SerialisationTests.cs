/*
 * Round-trip tests of the shared serialisation: a field list holding every field type, a position
 * update carrying that list, a byte stream with an unknown field type, and composing a user ID
 * with its app name and decomposing it back. Each writes with Util.writeSerialisable through one
 * shared SerialisorFactory and reads back into an empty object.
 */
using System;
using com.evrerio.trax.shared.fields;
using com.evrerio.trax.shared.ids;
using com.evrerio.trax.shared.io;
using com.evrerio.trax.shared.positiontrack;
using Xunit;

public class SerialisationTests
{
	private static readonly ISerialisorFactory factory = new SerialisorFactory();

	[Fact]
	public void FieldListWithEveryFieldTypeSurvivesTheWire()
	{
		DateTime date = new DateTime(2009, 5, 1, 12, 30, 0);
		FieldList list = new FieldList(new Field[] {
			new StringField(0, "Grüße"), new IntField(1, -7), new DoubleField(2, 48.137), new DateField(3, ref date),
			new ByteArrayField(4, new sbyte[] { 1, -2 }), new ByteField(5, -3), new ShortField(6, 300),
			new LongField(7, 1L << 40), new FloatField(8, 1.5f), new BooleanField(9, true), new NullField(10),
			new ShortArrayField(11, new short[] { 1, -1 }), new LinkedField(12, new IntField(13, 42)) });

		// The list holds 13 fields, so the count prefix is 0, 13, and the first field is the
		// string with key 0.
		sbyte[] bytes = Util.writeSerialisable(list, factory);
		// big-endian count, then each field's type byte and key
		Assert.Equal(new sbyte[] { 0, 13, FieldType_Fields.STRING, 0, 0 }, new ArraySegment<sbyte>(bytes, 0, 5));

		FieldList back = new FieldList();
		Assert.True(Util.readSerialisable(bytes, back, factory));
		Assert.Equal(13, back.Fields.Length);
		// Equality is checked on the whole list first, then single values where a round trip could
		// lose data: non-ASCII text, the date and the nested field.
		Assert.True(list.Equals(back));
		Assert.Equal("Grüße", ((StringField) back.findField(0)).Value);
		Assert.Equal(date, ((DateField) back.findField(3)).Value);
		Assert.Equal(42, ((IntField) ((LinkedField) back.findField(12)).Value).Value);
		// A list with only one of the fields must not equal the full one.
		Assert.False(list.Equals(new FieldList(new Field[] { new IntField(1, -7) })));

		// a position update carries its time to the second
		PositionUpdate up = TraxClientTests.fix(48.137, 11.575);
		// The date has whole seconds, so it can be compared exactly after the round trip.
		up.Time = date;
		up.AdditionalInfo = list;
		PositionUpdate upBack = new PositionUpdate();
		Assert.True(Util.readSerialisable(Util.writeSerialisable(up, factory), upBack, factory));
		Assert.Equal(date, upBack.Time);
		Assert.True(list.Equals(upBack.AdditionalInfo));
	}

	[Fact]
	public void FieldOfUnknownTypeIsRefused()
	{
		// Count 1, then the type byte 99, which must make reading fail.
		sbyte[] bytes = { 0, 1, 99, 0, 5 };
		Assert.False(Util.readSerialisable(bytes, new FieldList(), factory));
	}

	[Fact]
	public void UserIdIsComposedWithItsAppAndDecomposedBack()
	{
		string composed = UserId.composeUserId("evrerio-me", "anna");
		Assert.NotEqual("anna", composed);
		Assert.Equal("anna", UserId.decomposeUserId("evrerio-me", composed));
		// Decomposing with a different app name leaves the composed ID unchanged.
		Assert.Equal(composed, UserId.decomposeUserId("other-app", composed));
	}
}
