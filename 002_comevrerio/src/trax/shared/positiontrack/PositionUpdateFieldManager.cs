/*
 * Reads and writes three typed entries in a PositionUpdate's AdditionalInfo FieldList under fixed
 * ids: 0 is the cause as a ByteField, 1 the heading as a DoubleField and 2 the confidence in
 * meters as an IntField. A setter changes an existing field's Value in place. Otherwise it creates
 * the list if needed and passes a new field to the list's Field setter. Getters return null when
 * the list or the field is absent and never create the list.
 */
using sys = System;
using com.evrerio.trax.shared.fields;
namespace com.evrerio.trax.shared.positiontrack
{
public class PositionUpdateFieldManager
{
    public static void  setHeading(PositionUpdate pu, double heading)
    {
        // The cast expects id 1 to hold a DoubleField; a field of another type under that id
        // throws InvalidCastException.
        DoubleField f = (DoubleField) findField(pu, 1);
        if (f != null)
        {
            f.Value = heading;
            return ;
        }
        requireAdditionalInfo(pu).Field = new DoubleField(1, heading);
    }
    
    public static DoubleField getHeading(PositionUpdate pu)
    {
        return (DoubleField) findField(pu, 1);
    }
    
    public static void  setConfidenceMeters(PositionUpdate pu, int confidence)
    {
        IntField f = (IntField) findField(pu, 2);
        if (f != null)
        {
            f.Value = confidence;
            return ;
        }
        requireAdditionalInfo(pu).Field = new IntField(2, confidence);
    }
    
    public static IntField getConfidenceMeters(PositionUpdate pu)
    {
        return (IntField) findField(pu, 2);
    }
    
    public static void  setCause(PositionUpdate pu, sbyte cause)
    {
        ByteField f = (ByteField) findField(pu, 0);
        if (f != null)
        {
            f.Value = cause;
            return ;
        }
        requireAdditionalInfo(pu).Field = new ByteField(0, cause);
    }
    
    public static ByteField getCause(PositionUpdate pu)
    {
        return (ByteField) findField(pu, 0);
    }
    
    /// <summary>
    /// Creates and attaches an empty FieldList when none exists, so the next lookup finds the same
    /// list.
    /// </summary>
    private static FieldList requireAdditionalInfo(PositionUpdate pu)
    {
        FieldList f = pu.AdditionalInfo;
        if (f == null)
        {
            f = new FieldList();
            pu.AdditionalInfo = f;
        }
        return f;
    }
    
    /// <summary>
    /// Returns null without creating the list, so getters leave pu unchanged.
    /// </summary>
    private static Field findField(PositionUpdate pu, short fieldId)
    {
        FieldList f = pu.AdditionalInfo;
        if (f == null)
        {
            return null;
        }
        return f.findField(fieldId);
    }
}
}
