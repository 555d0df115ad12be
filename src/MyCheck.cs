/*
 * Static helpers that compare two ints or two floats with an operator chosen by an enum value, so
 * the comparison can be set as data. Each overload switches on the sign and returns false for any
 * value outside the enum.
 */
using UnityEngine;

public class MyCheck
{
    /// <summary>
    /// Each case reads as value1 op value2.
    /// </summary>
    public enum InequalitySign
    {
        EQ, // 等しい
        NQ, // 等しくない
        LT, // より小さい
        LE, // 以下
        GE, // 以上
        GT, // より大きい
    }

    /// <summary>
    /// int型を比較する関数
    /// </summary>
    /// <param name="_value1">比較対象１</param>
    /// <param name="_value2">比較対象２</param>
    /// <param name="_inequalitySign">比較条件(等しい、等しくない、より小さい、以下、以上、よりおおきい)</param>
    /// <returns>比較条件を満たしているかのbool値</returns>
    public static bool checkValue(int _value1, int _value2, InequalitySign _inequalitySign)
    {
        bool result = false;

        switch (_inequalitySign)
        {
            // Argument order matters: LT with 3 and 5 is true, but with 5 and 3 it is false.
            case InequalitySign.LT:
                if (_value1 < _value2)
                {
                    result = true;
                }
                break;
            case InequalitySign.LE:
                if (_value1 <= _value2)
                {
                    result = true;
                }
                break;
            case InequalitySign.EQ:
                if (_value1 == _value2)
                {
                    result = true;
                }
                break;
            case InequalitySign.NQ:
                if (_value1 != _value2)
                {
                    result = true;
                }
                break;
            // For ints GE is the negation of LT, e.g. 5 GE 5 is true and 5 LT 5 is false.
            case InequalitySign.GE:
                if (_value1 >= _value2)
                {
                    result = true;
                }
                break;
            case InequalitySign.GT:
                if (_value1 > _value2)
                {
                    result = true;
                }
                break;
        }
        return result;
    }


    /// <summary>
    /// float型を比較する関数
    /// </summary>
    /// <param name="_value1">比較対象１</param>
    /// <param name="_value2">比較対象２</param>
    /// <param name="_inequalitySign">比較条件(等しい、等しくない、より小さい、以下、以上、よりおおきい)</param>
    /// <returns>比較条件を満たしているかのbool値</returns>
    public static bool checkValue(float _value1, float _value2, InequalitySign _inequalitySign)
    {
        // If either float is NaN, every sign returns false except NQ.
        bool result = false;

        switch (_inequalitySign)
        {
            case InequalitySign.LT:
                if (_value1 < _value2)
                {
                    result = true;
                }
                break;
            case InequalitySign.LE:
                if (_value1 <= _value2)
                {
                    result = true;
                }
                break;
            // No tolerance is applied, so values that differ only by rounding compare unequal,
            // while 0.0f and -0.0f compare equal.
            case InequalitySign.EQ:
                if (_value1 == _value2)
                {
                    result = true;
                }
                break;
            case InequalitySign.NQ:
                if (_value1 != _value2)
                {
                    result = true;
                }
                break;
            // For floats GE is not always the negation of LT: with NaN both are false.
            case InequalitySign.GE:
                if (_value1 >= _value2)
                {
                    result = true;
                }
                break;
            case InequalitySign.GT:
                if (_value1 > _value2)
                {
                    result = true;
                }
                break;
        }
        return result;
    }


}
