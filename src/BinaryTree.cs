/*
 * Builds a fixed-size tree of Node<T> objects from an array and walks it to pick an action whose
 * IMobAttackCollect condition holds. The constructor fills the array with empty nodes.
 * ConnectNodeToNodeArray then links them so that node 0 is the root and node i gets children 2i+1
 * and 2i+2. GetNodeBaseOnConditonInArray descends from a start node, each time taking the first
 * child whose CheckCondition passes.
 */
using UnityEngine;

public class BinaryTree<T>
{
    public IMobAttackCollect iMobAction;
    /// <summary>
    /// Each slot holds a separate empty node from construction; after ConnectNodeToNodeArray, index
    /// 0 is the root.
    /// </summary>
    public Node<T>[] node;
    Node<T> _refTemp;

    public BinaryTree(int _value)
    {
        node = new Node<T>[_value];
        for (int i = 0; i < _value; i++)
        {
            node[i] = new Node<T>();
        }
    }

    /// <summary>
    /// Starts at index 1, so node 0 is never picked and ends up as the root; returns -1 once every
    /// other node has a parent.
    /// </summary>
    static int SearchIndexWithoutParent(Node<T>[] _nodes)
    {
        for (int i = 1; i < _nodes.Length; i++)
        {
            if (_nodes[i].parent == null)
            {
                return i;
            }
        }
        return -1;

    }
    /// <summary>
    /// Only slot 1 of an existing child array is checked for space. A node whose childs is still
    /// null gets a new two-slot array here as a side effect and is returned at once.
    /// </summary>
    static int SearchIndexWithoutChilds(Node<T>[] _nodes)
    {
        for (int i = 0; i < _nodes.Length; i++)
        {
            if (_nodes[i].childs != null)
            {
                for (int j = 1; j < _nodes[i].childs.Length; j++)
                {
                    if (_nodes[i].childs[j] == null)
                    {
                        return i;
                    }
                }
            }
            else if (_nodes[i].childs == null)
            {
                _nodes[i].childs = new Node<T>[2];
                return i;
            }



        }
        return -1;
    }
    public static void InsertActionInNode(Node<T> _node, T _action)
    {
        _node.action = _action;
    }
    /// <summary>
    /// Fills the first null slot and sets the back link; if every slot is taken, nothing changes.
    /// _parent.childs must already exist.
    /// </summary>
    public static void ConnectNodeToNode(Node<T> _parent, Node<T> _childs)
    {

        for (int i = 0; i < _parent.childs.Length; i++)
        {
            if (_parent.childs[i] == null)
            {
                _parent.childs[i] = _childs; // 부모 객체의 하위 자식에게 본인 값 주기
                _childs.parent = _parent; //  본인 객체 안에 있는 부모 필드에 부모의 값을 넘겨주기
                break;
            }
        }

    }
    /// <summary>
    /// Trace with five nodes: 1 and 2 go under node 0, then 3 and 4 under node 1. Each pass gives
    /// one more node a parent, which is what ends the loop.
    /// </summary>
    public static void ConnectNodeToNodeArray(Node<T>[] _nodes)
    {
        while (SearchIndexWithoutParent(_nodes) != -1)
        {
            var ConsumerIndex = SearchIndexWithoutParent(_nodes);
            var ProviderIndex = SearchIndexWithoutChilds(_nodes);
            ConnectNodeToNode(_nodes[ProviderIndex], _nodes[ConsumerIndex]);
        }

    }
    /// <summary>
    /// Both slots get fresh empty nodes rather than null, so a later ConnectNodeToNode on this node
    /// finds no free slot.
    /// </summary>
    public static void InitialzationNodeChild(Node<T> _node)
    {
        _node.childs = new Node<T>[2];
        for (int i = 0; i < _node.childs.Length; i++)
        {
            _node.childs[i] = new Node<T>();
        }
    }
    /// <summary>
    /// Breaks every link and then drops the array, so the tree is unusable until node is
    /// reassigned.
    /// </summary>
    public static void ClearAllNode(BinaryTree<T> _tree)
    {
        for (int i = 0; i < _tree.node.Length; i++)
        {
            _tree.node[i].parent = null;
            if (_tree.node[i].childs != null)
            {
                for (int j = 0; j < _tree.node[i].childs.Length; j++)
                {
                    _tree.node[i].childs[j] = null;
                }
            }
            _tree.node[i].childs = null;
            
        }
        _tree.node = null;
    }
    /// <summary>
    /// Returns the first child whose action's CheckCondition is true, or the base node itself when
    /// none pass. The action must implement IMobAttackCollect; empty child slots are skipped.
    /// </summary>
    public static Node<T> GetNodeBaseOnConditon(Node<T> _base, IMobAttackCollect _IAction)
    {
        if (_base.childs != null)
        {
            for (int i = 0; i < _base.childs.Length; i++)
            {
                if (_base.childs[i] == null)
                {
                    continue;
                }
                // _IAction is a value parameter, so these assignments stay local to this call.
                _IAction = _base.childs[i].action as IMobAttackCollect;
                // Children are tested in slot order; implementations such as the drop attack act
                // inside CheckCondition, so the order of tests is observable.
                if (_IAction.CheckCondition() == true)
                {
                    return _base.childs[i];
                }
            }
        }
        _IAction = _base.action as IMobAttackCollect;
        return _base;
    }
    public static Node<T> GetNodeBaseOnConditonInArray(Node<T> _parent)
    {
        Node<T> _refTemp = null;
        Node<T> _base = null;
        IMobAttackCollect _IAction = null;

        _base = _parent;
        // GetNodeBaseOnConditon returns its own argument when no child passes, so the loop stops
        // at the deepest node reached through passing children.
        while (_base != null && _base != _refTemp)
        {
            _refTemp = _base;
            _base = GetNodeBaseOnConditon(_refTemp, _IAction);
        }
        // Reaching here means no child of the start node passed, so the start node's own condition
        // decides between returning it and null.
        if (_parent == _base)
        {
            _IAction = _parent.action as IMobAttackCollect;
            if (_IAction.CheckCondition() == true)
            {
                return _parent;
            }
            return null;
        }
        return _refTemp;
    }
}

/// <summary>
/// A tree vertex holding one action; childs stays null until a linking or initialization method
/// allocates it.
/// </summary>
public class Node<T>
{
    public T action;
    public Node<T> parent;
    public Node<T>[] childs;
}
