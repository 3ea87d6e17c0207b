// Stand-in for Android.Text, Android.Text.Method and Android.Text.Style (Android host): input
// types, text change arguments, spannable strings that keep their spans, input filters, the text
// paint and the span base classes. Nothing is drawn.
using System;
using System.Collections.Generic;
using Android.Graphics;
using Android.Runtime;

namespace Android.Text
{
    [Flags]
    public enum InputTypes
    {
        Null = 0,
        ClassText = 1,
        ClassNumber = 2,
        ClassPhone = 3,
        ClassDatetime = 4,
        DatetimeVariationDate = 16,
        DatetimeVariationTime = 32,
        NumberFlagDecimal = 8192
    }

    public enum SpanTypes
    {
        InclusiveExclusive = 17,
        InclusiveInclusive = 18,
        ExclusiveExclusive = 33,
        ExclusiveInclusive = 34
    }

    public class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(IEnumerable<char> text, int start, int before, int after)
        {
            Text = text;
            Start = start;
            BeforeCount = before;
            AfterCount = after;
        }

        public IEnumerable<char> Text { get; private set; }

        public int Start { get; private set; }

        public int BeforeCount { get; private set; }

        public int AfterCount { get; private set; }
    }

    public interface ISpannable : Java.Lang.ICharSequence
    {
        void SetSpan(Java.Lang.Object what, int start, int end, SpanTypes flags);
    }

    /// <summary>
    /// Immutable text with mutable spans; the spans are kept in the order they were set.
    /// </summary>
    public class SpannableString : Java.Lang.Object, ISpannable
    {
        private readonly string text;
        private readonly List<Java.Lang.Object> spans = new List<Java.Lang.Object>();

        public SpannableString(string source)
        {
            text = source ?? throw new Java.Lang.IllegalArgumentException("source == null");
        }

        public IList<Java.Lang.Object> Spans
        {
            get { return spans.AsReadOnly(); }
        }

        public int Length()
        {
            return text.Length;
        }

        public char CharAt(int index)
        {
            return text[index];
        }

        public void SetSpan(Java.Lang.Object what, int start, int end, SpanTypes flags)
        {
            if (start < 0 || end > text.Length || start > end)
            {
                throw new Java.Lang.IllegalArgumentException("setSpan (" + start + " ... " + end + ") ends beyond length " + text.Length);
            }
            spans.Add(what);
        }

        public override string ToString()
        {
            return text;
        }
    }

    public interface IInputFilter : IJavaObject
    {
    }

    /// <summary>
    /// Keeps the text of a TextView to at most Max characters.
    /// </summary>
    public class InputFilterLengthFilter : Java.Lang.Object, IInputFilter
    {
        public InputFilterLengthFilter(int max)
        {
            Max = max;
        }

        public int Max { get; private set; }
    }

    public class TextPaint : Paint
    {
    }
}

namespace Android.Text.Method
{
    /// <summary>
    /// Turns key presses into text changes; a TextView without one takes no typing.
    /// </summary>
    public interface IKeyListener : IJavaObject
    {
    }
}

namespace Android.Text.Style
{
    public abstract class CharacterStyle : Java.Lang.Object
    {
        public abstract void UpdateDrawState(TextPaint tp);
    }

    public abstract class MetricAffectingSpan : CharacterStyle
    {
        public abstract void UpdateMeasureState(TextPaint p);
    }
}
