/*
 * Pins down StringEdit's operations by input and expected output. The cases cover negative
 * positions counting from the end and positions past either end being held at that end.
 */
using Xunit;

namespace TVKING_CS.Tests
{
	public class StringEditTests
	{
		[Fact]
		public void Replace_NormalAndBeforeAfter()
		{
			// The bool picks every occurrence or only the first. An empty search string leaves the
			// text unchanged.
			Assert.Equal("aYYbYY", new StringEdit("aXbX").Replace_Normal("X", "YY", true));
			Assert.Equal("aYYbX", new StringEdit("aXbX").Replace_Normal("X", "YY", false));
			Assert.Equal("aXbX", new StringEdit("aXbX").Replace_Normal("", "YY", true));
			// Mode 0 puts the new text in place of everything before the first X, and mode 1 does
			// the same for everything after it. Without an X, the text is unchanged.
			Assert.Equal("-Xdef", new StringEdit("abcXdef").Replace_BeforeAfter(0, "X", "-"));
			Assert.Equal("abcX-", new StringEdit("abcXdef").Replace_BeforeAfter(1, "X", "-"));
			Assert.Equal("abcdef", new StringEdit("abcdef").Replace_BeforeAfter(0, "X", "-"));
		}

		[Fact]
		public void Place_InsertAndRemove()
		{
			// A negative position counts from the end, so -2 puts Z before the last character.
			// Positions of 9 and -9 insert at the end and at the start.
			Assert.Equal("abZcd", new StringEdit("abcd").Place_Insert(2, "Z"));
			Assert.Equal("abcZd", new StringEdit("abcd").Place_Insert(-2, "Z"));
			Assert.Equal("abcdZ", new StringEdit("abcd").Place_Insert(9, "Z"));
			Assert.Equal("Zabcd", new StringEdit("abcd").Place_Insert(-9, "Z"));
			// Removes as many characters as the second argument is long. At 1 it cuts bc, and -1
			// cuts the last two. At 5 only f is left to cut, and -6 overhangs the start, so only a
			// goes.
			Assert.Equal("adef", new StringEdit("abcdef").Place_Remove(1, "xy"));
			Assert.Equal("abcd", new StringEdit("abcdef").Place_Remove(-1, "xy"));
			Assert.Equal("abcde", new StringEdit("abcdef").Place_Remove(5, "xy"));
			Assert.Equal("bcdef", new StringEdit("abcdef").Place_Remove(-6, "xy"));
		}

		[Fact]
		public void Place_Replace_OverwritesFromEitherEnd()
		{
			// Overwrites the argument's length from the position and cuts whatever runs past the
			// end: at 5 the result is abcdeX, and abc with XYZW gives XYZ. Negative positions
			// align the write from the end, so -1 ends it at the last character, like 4 here.
			Assert.Equal("abXYef", new StringEdit("abcdef").Place_Replace(2, "XY"));
			Assert.Equal("abcdXY", new StringEdit("abcdef").Place_Replace(4, "XY"));
			Assert.Equal("abcdeX", new StringEdit("abcdef").Place_Replace(5, "XY"));
			Assert.Equal("XYcdef", new StringEdit("abcdef").Place_Replace(0, "XY"));
			Assert.Equal("XYZ", new StringEdit("abc").Place_Replace(0, "XYZW"));
			Assert.Equal("abcdXY", new StringEdit("abcdef").Place_Replace(-1, "XY"));
			Assert.Equal("abcXYf", new StringEdit("abcdef").Place_Replace(-2, "XY"));
			Assert.Equal("abXYef", new StringEdit("abcdef").Place_Replace(-3, "XY"));
		}

		[Fact]
		public void BeforeAfterWord_ReplaceAndChange()
		{
			// Replaces from the start marker through the end marker, both included. When the end
			// marker comes first, nothing changes.
			Assert.Equal("a#c", new StringEdit("a<b]]c").BeforeAfterWord_Replace("<", "]]", "#"));
			Assert.Equal("a#", new StringEdit("a<b]]").BeforeAfterWord_Replace("<", "]]", "#"));
			Assert.Equal("a]]b<c", new StringEdit("a]]b<c").BeforeAfterWord_Replace("<", "]]", "#"));
			// With (4,1), the part from index 4 is moved in front of the part from index 1, so bcd
			// and ef swap. With the smaller index first, the text is unchanged.
			Assert.Equal("aefbcd", new StringEdit("abcdef").BeforeAfterChange(4, 1));
			Assert.Equal("abcdef", new StringEdit("abcdef").BeforeAfterChange(1, 4));
		}

		[Fact]
		public void WidthAndSymbolMapping()
		{
			// Each call changes only its own class of character, digits or letters. With false,
			// only the first match changes.
			Assert.Equal("a12Ｂ", new StringEdit("a１２Ｂ").Replace_Value_Narrow(true));
			Assert.Equal("1２", new StringEdit("１２").Replace_Value_Narrow(false));
			Assert.Equal("ｘ１２", new StringEdit("ｘ12").Replace_Value_Wide(true));
			Assert.Equal("Ab１", new StringEdit("Ａｂ１").Replace_Alphabet_Narrow(true));
			Assert.Equal("Ａｂ1", new StringEdit("Ab1").Replace_Alphabet_Wide(true));
			// Characters in the first argument map by position to those in the second. False
			// changes only the first match.
			Assert.Equal("((x))！？", new StringEdit("[［x]］!?").Replace_Change_Symbol("[［]］!?", "(())！？", true));
			Assert.Equal("(x]", new StringEdit("[x]").Replace_Change_Symbol("[]", "()", false));
		}

		[Fact]
		public void ToString_GivesTheTextThroughObject()
		{
			// Calling through object shows that ToString is overridden to return the text.
			object obj = new StringEdit("abc");
			Assert.Equal("abc", obj.ToString());
		}
	}
}
