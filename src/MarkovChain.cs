/*
 * Learns and samples a discrete Markov chain whose state is a history of past actions that the
 * caller packs into one long. Train counts each action under that state, under the shorter tails
 * of the same history and in one overall tally. Normalize turns the counts into per-state and
 * overall probabilities, and NextAction samples from them, normalizing first if Train ran since
 * the last pass. States with no row fall back to the overall distribution and then to a uniform
 * draw.
 */
using System;
using System.Collections.Generic;

namespace Music_Writer
{
    // This Class is Generic for any discrete states and activities
    public class MarkovChain 
    {
        //This is a dictionary of states with each state having an array of probabilites for each action
        private Dictionary<long, Single[]> Probabilities;
        /// <summary>
        /// Raw counts per state code; entry i is how often action i followed that history.
        /// </summary>
        private Dictionary<long, int[]> TrainingData;
        //The overall if there is missing data in the training.
        private int[] OverallData;
        private Single[] OverallProbabilites;

        /// <summary>
        /// Cleared on every Train call, so NextAction never samples rows older than the counts.
        /// </summary>
        private bool Normalized;


        Random numGen = new Random();

        /// <summary>
        /// Exclusive bound on state codes; Train and NextAction reject codes at or above it.
        /// </summary>
        private long states = 1;
        private int actions = 1;
        private int lengthOfChain = 1;


        public MarkovChain()
        {
            Probabilities = new Dictionary<long, Single[]>();
            OverallProbabilites = new Single[actions];
            TrainingData = new Dictionary<long, int[]>();
            OverallData = new int[actions];
        }

        public MarkovChain(long statesIn, int actionsIn, int chainLength)
        {
            Probabilities = new Dictionary<long, Single[]>();
            TrainingData = new Dictionary<long, int[]>();
            OverallData = new int[actionsIn];
            OverallProbabilites = new Single[actionsIn];
            states = statesIn;
            actions = actionsIn;
            lengthOfChain = chainLength;
        }

        public void Train(long state, int action)
        {
            Normalized = false;
            if (state >= states)
            {
                Console.WriteLine("Error state not in the training set.");
                return;
            }
            if (action >= actions)
            {
                Console.WriteLine("Error action not in the training set.");
                return;
            }
            //takes the state and an action and Regenerates a transition matrix .
            int modLength = lengthOfChain;

            //This allows the chain to be of any length greater than 0.
            while (state >= 0)
            {
                // Each pass records the action under the current state, then the inner loop strips
                // leading history digits until the value changes. Example with 12 actions and
                // order 3: state 31 (digits 2 and 5 in base 13) is counted at 31, then at 5, and
                // then the state becomes -1, so state 0 is counted only when the history is empty.
                if (TrainingData.ContainsKey(state))
                {
                    TrainingData[state][action] += 1;
                }
                else
                {
                    TrainingData.Add(state, new int[actions]);
                    TrainingData[state][action] += 1;
                }

                //This allows the chains to be of any Length
                long stateBefore = state;
                while (stateBefore == state)
                {
                    // The modulo drops digits above modLength; while the state is already that
                    // short nothing changes, so the loop keeps shortening, and it ends the outer
                    // loop with -1 once modLength falls below zero.
                    state %= (long)Math.Pow(actions + 1, modLength);
                    modLength--;
                    if (modLength < 0)
                    {
                        state = -1;
                    }
                }
            }
            // One count per accepted call, whatever the state, for the fallback distribution.
            OverallData[action]++;

        }

        public void Normalize()
        {
            //Takes the training data and turns the counts into probabilities
            int sum = 0;
            foreach (long state in TrainingData.Keys)
            {
                if (!Probabilities.ContainsKey(state))
                {
                    //Create a new key if nessesary
                    Probabilities.Add(state, new Single[actions]);
                }

                sum = 0;
                for (int i = 0; i < actions; i++)
                {
                    sum += TrainingData[state][i];
                }

                for (int i = 0; i < actions; i++)
                {
                    // A row with no counts stays all zeros, which NextAction treats as no data.
                    if (sum == 0)
                    {
                        Probabilities[state][i] = 0;
                    }
                    else
                    {
                        Probabilities[state][i] = ((Single)TrainingData[state][i]) / sum;
                    }
                }
            }

            //Do the Ovearll
            sum = 0;
            for (int i = 0; i < actions; i++)
            {
                sum += OverallData[i];
            }

            for (int i = 0; i < actions; i++)
            {
                if (sum == 0)
                {
                    OverallProbabilites[i] = 0;
                }
                else
                {
                    OverallProbabilites[i] = ((Single)OverallData[i]) / sum;
                }
            }

            Normalized = true;
        }

        public int NextAction(long state)
        {
            //Returns the next action given the state
            if (state >= states)
            {
                Console.WriteLine("Error state not in the training set.");
                return -1;
            }
            if (!Normalized)
            {
                Normalize();
            }

            // Walks the cumulative sum of the row and returns the first action whose running total
            // passes a uniform value in [0,1). Example: row 0.2, 0.5, 0.3 with chance 0.6 gives
            // action 1.
            double chance = numGen.NextDouble();

            Single sum = 0;
            
            if (Probabilities.ContainsKey(state))
            {
                for (int i = 0; i < actions; i++)
                {
                    sum += Probabilities[state][i];
                    if (chance < sum)
                    {
                        return i;
                    }
                }
            }

            // Reached when the state has no row, its row is all zeros, or float rounding leaves
            // the row total below chance.
            sum = 0;
            for (int i = 0; i < actions; i++)
            {
                sum += OverallProbabilites[i];
                if (chance < sum)
                {
                    return i;
                }
            }


            // Last resort, as before any training, when every overall probability is zero.
            return numGen.Next(actions);

        }

        public void Print()
        {
            Console.WriteLine("Training Data");
            foreach (long state in TrainingData.Keys)
            {
                for (int i = 0; i < actions; i++)
                {
                    Console.Write("{0}  ", TrainingData[state][i]);
                }
                Console.WriteLine(" ");
            }
            Console.WriteLine("Probabilities");
            foreach (long state in TrainingData.Keys)
            {
                for (int i = 0; i < actions; i++)
                {
                    Console.Write("{0}  ", Probabilities[state][i]);
                }
                Console.WriteLine(" ");
            }
        }

    }
}
