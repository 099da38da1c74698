using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// Static list and sort helpers; T is only used as the element type of the methods.
/// </summary>
public class AwareCollider<T>
{
    public static bool CheckOverlap(List<T> _list, T _obj)
    {
        for (int i = 0; i < _list.Count; i++)
        {
            // Uses Equals, so a null element in the list throws here.
            if (_list[i].Equals(_obj))
            {
                return true;
            }
        }
        return false;
    }
    public static void InsertWithoutOverlap(List<T> _list, T _obj)
    {
        if (CheckOverlap(_list, _obj) == false)
        {
            _list.Add(_obj);
        }
    }
    /// <summary>
    /// Returns 0 both when the match is at index 0 and when there is no match, so a caller cannot
    /// tell the two apart.
    /// </summary>
    public static int ExtractListIndex(List<T> _list, T _obj)
    {
        for (int i = 0; i < _list.Count; i++)
        {
            if (_list[i].Equals(_obj))
            {
                return i;
            }
        }
        return 0;
    }
    /// <summary>
    /// Removes and returns the first element in FIFO order; when the list is empty it returns
    /// default(K) and leaves the list unchanged.
    /// </summary>
    public static void HandOverAndRemove<K>(List<K> _list, out K _object) where K : struct
    {
        if (_list.Count != 0)
        {
            _object = _list[0];
            _list.RemoveAt(0); // 해당 객체의 인덱스 제거
        }
        else
        {
            _object = new K();
        }
    }
    public static void ReleaseObject(List<T> _list,T _obj)
    {
    }

    /// <summary>
    /// float 형식으로 소수점이 발생하는 난수 값을 Xpoint에 맞추어 반올림 할 수 있게끔 정수로 전환합니다.
    /// 
    /// 이를 통해 적용되어 나오는 숫자는 원본 값 단위의 10배 수치가 됩니다.
    /// </summary>
    public static int InsertInt32(float _value)
    {
        // The cast truncates toward zero, e.g. 1.27 gives 12 and -1.27 gives -12.
        return (int)(_value * 10);
    }

    public static T SearchEqualTo(T _obj, int _objValue, int _value)
    {
        return _objValue == _value ? _obj : default;
    }

    static void Swap(int[] arr, int idx1, int idx2)
    {
        var temp = arr[idx1];
        arr[idx1] = arr[idx2];
        arr[idx2] = temp;
    }

    /// <summary>
    /// Lomuto-style partition around the first element; it returns the pivot's final index and
    /// leaves smaller or equal values to its left.
    /// </summary>
    static int Partition(int[] arr, int left, int right)
    {
        var pivot = arr[left];
        var low = left + 1;
        var high = right;
        while (low <= high)
        {
            // The low <= right bound stops the scan from reading past the subrange.
            while (low <= right && pivot >= arr[low]) { low++; }
            while (pivot <= arr[high] && high >= left + 1) { high--; }
            if (low <= high) { Swap(arr, low, high); }
        }
        // high now points at the last element that is less than or equal to the pivot, so swapping
        // the pivot there puts it in its sorted place.
        Swap(arr, left, high);
        return high;
    }

    /// <summary>
    /// Bounds are inclusive; sort a whole array with (arr, 0, arr.Length - 1).
    /// </summary>
    public static void QuickSortInt32(int[] arr, int left, int right)
    {
        if (left <= right)
        {
            var pivot = Partition(arr, left, right);
            QuickSortInt32(arr, left, pivot - 1); // pivot을 중심으로 왼쪽 값들에 대해
            QuickSortInt32(arr, pivot + 1, right); // pivot을 중심으로 오른쪽 값들에 대해
        }
    }


}
