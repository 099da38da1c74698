using System.Collections.Generic;

/// <summary>
/// Helpers for a singly linked chain of state blocks; the first block whose condition is true
/// supplies the state flags.
/// </summary>
public class MobStateLinkedlist
{   /// <summary>
    /// 블록의 행동 갯수에 맞춘 상태 열거형의 개수를 파라메터에 전달받아 블록을 초기화합니다.
    /// 
    /// 파라메터에 전달되는 값의 기준은 0 = false, 1 = true 입니다.
    /// bundle 파라메터는 묶어서 실행할 행동 상태 필드의 갯수를 뜻합니다.
    /// </summary>
    public static void IntlStateBlockArrayBasedNumbersArray(StateBlock[] _blocks, int[] _numbers, int _bundle)
    {
        int n = 0;
        // If the length of numbers is not a multiple of bundle, every block is left untouched.
        // Numbers other than 0 or 1 are skipped, so that block gets fewer flags.
        if (_numbers.Length % _bundle == 0) // 블록 갯수 당 넘버의 숫자가 일치 하는지 파악
        {
            for (int i = 0; i < _blocks.Length; i++)
            {
                _blocks[i] = new StateBlock();
                // Reads numbers[i*bundle .. i*bundle+bundle-1]; this needs blocks.Length*bundle <=
                // numbers.Length or it goes out of range.
                for (int j = n; j < n + _bundle; j++)
                {
                    switch (_numbers[j])
                    {
                        case 0:
                            _blocks[i].IniLinkedcondition.Add(false);
                            break;

                        case 1:
                            _blocks[i].IniLinkedcondition.Add(true);
                            break;
                    }

                }
                n += _bundle;
            }
        }
    }
    /// <summary>
    /// 블록을 제어하는 메서드를 연결합니다
    /// </summary>
    public static void LinkConditionInBlock(StateBlock _block, ConditonDelegate _method)
    {
        _block.linkedMethodDistinction = _method;
    }

    public static void LinkStateBlockToStateBlock(StateBlock _parent, StateBlock _child)
    {
        _parent.NextStateBlock = _child;
    }
    /// <summary>
    /// 첫 파라메터에 넘겨준 블록에 연결된 다음 상태 블록이 있는지 아닌지에 따라 메서드의 동작이 변경됩니다.    
    /// 만약 다음 노드가 할당되어 있지 않으면 모든 상태를 있는 그대로 true로 변환하여 출력합니다.
    /// </summary>
    public static void ExplorationStateLinkedList(ref StateBlock _parent, ref bool[] _state)
    {
        if (_parent == null) { return; }
        // 연결된 노드에 연결된 상태를 대입합니다.
        if (_parent.linkedMethodDistinction() == true)
        {
            for (int i = 0; i < _state.Length; i++)
            {
                // The block needs at least _state.Length flags, or this throws.
                _state[i] = _parent.IniLinkedcondition[i];
            }
            return;
        }
        if (_parent.NextStateBlock != null)
        {
            ExplorationStateLinkedList(ref _parent.NextStateBlock, ref _state);
            return;
        }
        else
        {
            for (int i = 0; i < _state.Length; i++)
            {
                _state[i] = true;
            }
            return;
        }
    }


    public delegate bool[] refbooldeligate();
    public delegate bool ConditonDelegate();

    
}
public class StateBlock
{
    internal StateBlock NextStateBlock;
    /// <summary>
    /// Defaults to a condition that is never true, so an unlinked block passes on to the next one.
    /// </summary>
    public MobStateLinkedlist.ConditonDelegate linkedMethodDistinction = ()=>false;
    public List<bool> IniLinkedcondition = new List<bool>();

}
