/*
 * Flows child views left to right into rows, wrapping when the next child would pass the available
 * width, then stretches each row's children so the row fills that width. Measuring and arranging
 * both run the same row-building pass, which measures each child at unbounded size once and reuses
 * the cached size request afterward.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace DORVENEX.Common.Controls
{
	public class EdWrapLayout : EdBaseLayout
	{
		protected override SizeRequest OnSizeRequest(double widthConstraint, double heightConstraint)
		{
			double lastX, lastY;
			NaiveLayout(widthConstraint, heightConstraint, out lastX, out lastY);
			// Reports the farthest right edge and bottom reached, each including one trailing
			// Spacing.
			return new SizeRequest(new Size(lastX, lastY));
		}

		protected override void LayoutChildren(double x, double y, double width, double height)
		{
			double lastX, lastY;
			var arrangement = NaiveLayout(width, height, out lastX, out lastY);
			foreach (var rowItems in arrangement)
			{
				double left = 0 + x;

				var internalSpacingSum = (rowItems.Count - 1) * Spacing;
				// Leftover row width is split evenly: width 300, two items of 100 and Spacing 10
				// give (300-200-10)/2 = 45 extra each.
				double extraX = (width - rowItems.Sum((item) => item.Item2.Width) - internalSpacingSum) / rowItems.Count;

				foreach (var t in rowItems)
				{
					var itemWidth = t.Item2.Width + extraX;
					var rect = new Rectangle(left, t.Item2.Y + y, itemWidth, t.Item2.Height);
					left = left + itemWidth + Spacing;
					Xamarin.Forms.Layout.LayoutChildIntoBoundingRegion(t.Item1, rect);
				}
			}
		}
			
		private List<List<Tuple<View, Rectangle>>> NaiveLayout(double width, double height, out double lastX, out double lastY)
		{
			double x = 0;
			double y = 0;
			double right = width;
			double biggestY = 0;
			lastX = 0;
			lastY = 0;

			var returnValue = new List<List<Tuple<View, Rectangle>>>();
            var currentSlice = new List<Tuple<View, Rectangle>>();

			foreach (var v in Children)
			{
			    SizeRequest sizeRequest;
			    if (!_layoutCache.TryGetValue(v, out sizeRequest))
			    {
			        _layoutCache[v] = sizeRequest = v.GetSizeRequest(Double.PositiveInfinity, Double.PositiveInfinity);
			    }

				// The child elements are laid out in a line
				double childWidth = sizeRequest.Request.Width + Spacing;
				double childHeight = sizeRequest.Request.Height + Spacing;

				// Wraps before adding a child that would overflow; a child wider than the whole
				// width is still placed, at the start of its own row.
				if (x + childWidth > right)
				{
					x = 0;
					y += biggestY;
					biggestY = 0;
					if (currentSlice.Count > 0)
					{
						returnValue.Add(currentSlice);
						currentSlice = new List<Tuple<View, Rectangle>>();
					}
				}

				currentSlice.Add(new Tuple<View, Rectangle>(v, new Rectangle(x, y, sizeRequest.Request.Width, sizeRequest.Request.Height)));

				// Set the horizontal bounds to the max of the cached value and the end of the current element.
				lastX = Math.Max(lastX, x + childWidth);
				lastY = Math.Max(lastY, y + childHeight);
				biggestY = Math.Max(biggestY, childHeight);
				x += childWidth;
			}
            // The last row is added unconditionally, so with no children the arrangement holds one
            // empty row.
            returnValue.Add(currentSlice);
			return returnValue;
		}
	}
}
