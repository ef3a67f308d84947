/*
 * Computes percent change: 50 to 75 gives 50; a zero initialValue throws DivideByZeroException.
 */
using System;

namespace LorvoRia.Utilities
{
    public static class Math
    {
        public static decimal PercentChange(decimal initialValue, decimal finalValue)
        {
            return (finalValue-initialValue)/initialValue*100;
        }
    }
}
