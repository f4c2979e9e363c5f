/*
 * Sorts an ArrayList in place by bubble sort, ordered by a chain of comparators where each later
 * one is asked only while all earlier ones report a tie.
 */
namespace com.evrerio.me.client_modules.shared
{
 public class Sorter {
  private Sorter() {}
  public interface IComparator {
   sbyte aLargerB(object a, object b);
  }
  public static bool bubbleSort(System.Collections.ArrayList toSort, IComparator comparator) {
   return bubbleSort(toSort, new IComparator[]{comparator});
  }
  /// <summary>
  /// Returns false, leaving the list untouched, if there is no first comparator; otherwise returns
  /// whether anything was swapped.
  /// </summary>
  public static bool bubbleSort(System.Collections.ArrayList toSort, IComparator[] comparators) {
   if(comparators==null || comparators.Length < 1 || comparators[0]==null)
    return false;
   int startIndex = 0;
   int endIndex = toSort.Count - 1;
   bool hasSwapped=false;
   while(startIndex < endIndex) {
    int tmpEndIndex = endIndex;
    int tmpStartIndex = startIndex;
    // A pass with no swap leaves startIndex at Count and ends the loop; after a swap the next pass
    // restarts one slot earlier, clamped to 0.
    startIndex = toSort.Count;
    //sort increasing
    for(int i=tmpStartIndex; i < tmpEndIndex; i++) {
     object a = toSort[i];
     object b = toSort[i+1];
     sbyte result = comparators[0].aLargerB(a,b);
     for(int j=1; result==0 && j < comparators.Length; j++) {
      result = comparators[j].aLargerB(a,b);
     }
     if(result > 0) {
      hasSwapped=true;
      object tmp = toSort[i];
      toSort[i] = toSort[i+1];
      toSort[i+1] = tmp;
      if(i < startIndex) {
       startIndex = i-1;
       if(startIndex < 0)
        startIndex = 0;
      }
      else if(i > endIndex)
       endIndex = (i+1);
     }
    }
   }
   return hasSwapped;
  }
 }
}
