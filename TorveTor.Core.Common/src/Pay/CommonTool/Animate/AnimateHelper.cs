/*
 * Animates a point or a number toward a target by easing. A System.Timers.Timer fires every
 * interval milliseconds, and on each tick ComputeFromTo moves the current value by a 1/level share
 * of the remaining distance, with a minimum step so it always arrives. The callback receives each
 * intermediate value, then the exact target once, after which the timer stops. Callbacks run on
 * timer thread-pool threads. Each call builds its own timer and captures its own copy of the start
 * value, so several animations can run at once.
 */
using System;
using System.Drawing;
using System.Timers;

namespace TorveTor.Core.Common.Pay.CommonTool.Animate
{
	public class AnimateHelper
	{
		#region "滑动"

		/// <summary>
		/// 坐标滑动动画
		/// </summary>
		/// <param name="from"></param>
		/// <param name="to"></param>
		/// <param name="func"></param>
		/// <param name="interval"></param>
		/// <param name="level"></param>
		public void PointAnimate(Point from, Point to,
			Action<Point> func, double interval = 10, int level = 4)
		{
			var timerAnim = new Timer(interval);

			// Set while a tick is being handled, so a tick that fires before the previous callback
			// finishes returns at once instead of advancing the value twice.
			bool working = false;
			timerAnim.Elapsed += (sender, e) =>
			{
				if (working) { return; }
				working = true;

				// X and Y ease independently, so one axis can reach its target first and then
				// stays there while the other keeps moving.
				from.X = ComputeFromTo(from.X, to.X, level);
				from.Y = ComputeFromTo(from.Y, to.Y, level);

				// ComputeFromTo clamps to the target, so exact equality is reached. When from
				// already equals to, the first tick ends the animation, because the minimum step
				// overshoots and is clamped back.
				if (from.X == to.X && from.Y == to.Y)
				{
					func.Invoke(to);
					// working is left true here, so any tick already queued returns before it can
					// run the callback again.
					timerAnim.Stop();
					return;
				}
				func.Invoke(from);

				working = false;
			};

			timerAnim.AutoReset = true;
			timerAnim.Enabled = true;
			timerAnim.Start();
		}

		/// <summary>
		/// 数值滑动动画
		/// </summary>
		/// <param name="from"></param>
		/// <param name="to"></param>
		/// <param name="func"></param>
		/// <param name="interval"></param>
		/// <param name="level"></param>
		public void ValueAnimate(int from, int to,
			Action<int> func, double interval = 10, int level = 10)
		{
			var timerAnim = new Timer(interval);

			bool working = false;
			timerAnim.Elapsed += (sender, e) =>
			{
				if (working) { return; }
				working = true;

				from = ComputeFromTo(from, to, level);

				if (from == to)
				{
					func.Invoke(to);
					timerAnim.Stop();
					return;
				}
				func.Invoke(from);

				working = false;
			};

			timerAnim.AutoReset = true;
			timerAnim.Enabled = true;
			timerAnim.Start();
		}

		/// <summary>
		/// 数值滑动动画
		/// </summary>
		/// <param name="from"></param>
		/// <param name="to"></param>
		/// <param name="func"></param>
		/// <param name="interval"></param>
		/// <param name="level"></param>
		public void ValueAnimate(float from, float to,
			Action<float> func, double interval = 10, float level = 10)
		{
			var timerAnim = new Timer(interval);

			bool working = false;
			timerAnim.Elapsed += (sender, e) =>
			{
				if (working) { return; }
				working = true;

				// The exact float comparison ends the loop because ComputeFromTo returns to itself
				// once the step would reach or pass it.
				from = ComputeFromTo(from, to, level);

				if (from == to)
				{
					func.Invoke(to);
					timerAnim.Stop();
					return;
				}
				func.Invoke(from);

				working = false;
			};

			timerAnim.AutoReset = true;
			timerAnim.Enabled = true;
			timerAnim.Start();
		}

		/// <summary>
		/// 数值滑动动画
		/// </summary>
		/// <param name="from"></param>
		/// <param name="to"></param>
		/// <param name="func"></param>
		/// <param name="interval"></param>
		/// <param name="level"></param>
		public void ValueAnimate(double from, double to,
			Action<double> func, double interval = 10, double level = 10)
		{
			var timerAnim = new Timer(interval);

			bool working = false;
			timerAnim.Elapsed += (sender, e) =>
			{
				if (working) { return; }
				working = true;

				from = ComputeFromTo(from, to, level);

				if (from == to)
				{
					func.Invoke(to);
					timerAnim.Stop();
					Console.WriteLine("stop");
					return;
				}
				func.Invoke(from);

				working = false;
			};

			timerAnim.AutoReset = true;
			timerAnim.Enabled = true;
			timerAnim.Start();
		}

		/// <summary>
		/// 给出下一个坐标
		/// </summary>
		/// <param name="from"></param>
		/// <param name="to"></param>
		/// <param name="level"></param>
		private static int ComputeFromTo(int from, int to, int level = 10)
		{
			// 移动的单位距离
			int moveDistance = 0;

			if (from > to)
			{
				// Integer division: going from 0 to 100 with level 10, the steps are 10, then 9
				// (from 10), then 8 (from 19), shrinking as the gap closes.
				moveDistance = (from - to) / level;
			}
			else
			{
				moveDistance = (to - from) / level;
			}

			// Once the gap is smaller than level, the quotient is 0, so the step is raised to 1 to
			// keep moving; a gap of 7 with level 10 moves 1 per tick.
			if (moveDistance < 1)
			{
				moveDistance = 1;
			}

			int ret = 0;
			if (from > to)
			{
				ret = from - moveDistance;
				// Clamping stops overshoot, so the result lands exactly on to.
				if (ret < to) { ret = to; }
			}
			else
			{
				ret = from + moveDistance;
				if (ret > to) { ret = to; }
			}
			return ret;
		}

		/// <summary>
		/// 给出下一个坐标
		/// </summary>
		/// <param name="from"></param>
		/// <param name="to"></param>
		/// <param name="level"></param>
		private static float ComputeFromTo(float from, float to, float level = 10)
		{
			// 移动的单位距离
			float moveDistance = 0;

			if (from > to)
			{
				moveDistance = (from - to) / level;
			}
			else
			{
				moveDistance = (to - from) / level;
			}

			// The minimum step is 0.5 rather than 1, so small gaps close in half-unit steps; a gap
			// of 3 with level 10 computes 0.3 and moves 0.5.
			if (moveDistance <= 0.5f)
			{
				moveDistance = 0.5f;
			}

			float ret = 0;
			if (from > to)
			{
				ret = from - moveDistance;
				if (ret < to) { ret = to; }
			}
			else
			{
				ret = from + moveDistance;
				if (ret > to) { ret = to; }
			}
			return ret;
		}

		/// <summary>
		/// 给出下一个坐标
		/// </summary>
		/// <param name="from"></param>
		/// <param name="to"></param>
		/// <param name="level"></param>
		private static double ComputeFromTo(double from, double to, double level = 10)
		{
			// 移动的单位距离
			double moveDistance = 0;

			if (from > to)
			{
				moveDistance = (from - to) / level;
			}
			else
			{
				moveDistance = (to - from) / level;
			}

			// Same half-unit minimum as the float version, followed by the same clamp to the
			// target.
			if (moveDistance <= 0.5)
			{
				moveDistance = 0.5;
			}

			double ret = 0;
			if (from > to)
			{
				ret = from - moveDistance;
				if (ret < to) { ret = to; }
			}
			else
			{
				ret = from + moveDistance;
				if (ret > to) { ret = to; }
			}
			return ret;
		}

		#endregion
	}
}
