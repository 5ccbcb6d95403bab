/*
 * Replays a given list of numbers in order as if they were random draws, optionally returning one
 * minus each number, and supports single draws only.
 */
using System;
using System.Collections.Generic;

namespace Selledor.Baseline.Risk.RandomGenerators
{
   class FixedListRandomGenerator : RandomGenerator
   {
      private List<Double> numbers;
      private int index;
      private bool returnComplement;

      public FixedListRandomGenerator(List<double> numbers)
      {
         this.numbers = numbers;
      }
      public FixedListRandomGenerator(List<double> numbers, bool returnComplement)
      {
         this.numbers = numbers;
         this.returnComplement = returnComplement;
      }

      public RandomGenerator Uniform01Generator
      {
         get
         {
            throw new NotSupportedException();
         }
         set
         {
            throw new NotSupportedException();
         }
      }

      public double GenerateNumber()
      {
         // Once every number has been handed out, further calls throw; e.g. [0.2, 0.7] with
         // returnComplement gives 0.8, then 0.3, then an exception.
         if (index == numbers.Count)
         {
            throw new Exception("The random generator has already generate all numbers it has!!!");
         }
         if(returnComplement)
            return 1-numbers[index++];
         return numbers[index++];
      }

      public double[] GenerateArray(long size)
      {
         throw new NotSupportedException();
      }
   }
}
