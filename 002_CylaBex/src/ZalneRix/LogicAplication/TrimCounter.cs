/*
 * Filters successive trim-wheel counter readings, so that a change is reported only when the step
 * agrees with recent motion. It keeps the previous reading and a queue of at most three recent
 * step directions. Jumps larger than 100 are treated as no movement.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZalneRix.LogicAplication
{
    public class TrimCounter
    {
        private Queue<int> TrimQueue = new Queue<int>();

        public TrimCounter()
        {
        }

        public int TrimRefactoredDiff { get; set; }
        public int PrevTrimRefactored { get; set; }

        public bool ChangedTrimCounter(int valuetrimCounter)
        {
            bool changed = false;
            var newTrim = valuetrimCounter;

            // For example, a jump from 5 to 300 reports no change, but 300 still becomes the
            // previous reading.
            if (System.Math.Abs(newTrim - PrevTrimRefactored) > 100)
            {
                TrimRefactoredDiff = 0;
            }
            else
            {
                TrimRefactoredDiff = PrevTrimRefactored - newTrim;

                changed = TrimRefactoredDiff != 0;

                if (changed)
                {
                    int direction = TrimRefactoredDiff < 0 ? -1 : 1; // -1 down, 1 up, inverted from normal

                    // The first three changes are reported unfiltered while the direction history
                    // fills.
                    if (TrimQueue.Count < 3)
                    {
                        TrimQueue.Enqueue(direction);
                    }
                    else
                    {
                        // With a full history, a step is dropped unless the history sum already
                        // leans its way, or when it reverses the last direction. For example,
                        // history 1,1,-1 and a new downward step give a sum of 1, so the step is
                        // dropped. Dropped steps still enter the queue, so steady motion regains
                        // acceptance.
                        if (TrimRefactoredDiff < 0 && !(TrimQueue.Sum() < 0)) changed = false;
                        if (TrimRefactoredDiff > 0 && !(TrimQueue.Sum() > 0)) changed = false;

                        if (TrimQueue.Last() + direction == 0) changed = false;

                        TrimQueue.Dequeue();
                        TrimQueue.Enqueue(direction);
                    }
                }
            }

            PrevTrimRefactored = newTrim;

            return changed;
        }
    }
}
