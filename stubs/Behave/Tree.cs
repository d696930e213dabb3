// Stand-in for the Behave runtime (Behave.Runtime): behaviour trees that tick an agent's Tick<Name>Action / Tick<Name>Decorator handlers.
using System;
using System.Reflection;

namespace Behave.Runtime
{
    public enum BehaveResult
    {
        Running,
        Success,
        Failure
    }

    public interface IAgent
    {
        BehaveResult Tick(Tree sender, bool init);
        void Reset(Tree sender);
        int SelectTopPriority(Tree sender, params int[] IDs);
    }

    public class Tree
    {
        private readonly Node m_Root;

        internal Tree(IAgent agent, Node root, float frequency)
        {
            Agent = agent;
            m_Root = root;
            Frequency = frequency;
        }

        internal IAgent Agent { get; private set; }

        // Ticks per second the agent is meant to tick this tree.
        public float Frequency { get; private set; }

        // The id of the action or decorator being ticked (an ActionType or DecoratorType value of the library).
        public int ActiveID { get; internal set; }

        public BehaveResult Tick()
        {
            return m_Root.Tick(this);
        }
    }

    internal abstract class Node
    {
        public abstract BehaveResult Tick(Tree tree);

        // Called when the parent abandons or restarts this node.
        public virtual void Reset(Tree tree)
        {
        }
    }

    // An action or decorator: calls the agent's Tick<Name><Kind>(Tree) handler, or IAgent.Tick when the agent has none.
    internal class HandlerNode : Node
    {
        private readonly int m_Id;
        private readonly string m_HandlerName;
        private readonly Node m_Child;
        private Func<Tree, BehaveResult> m_Handler;
        private bool m_Bound;
        private bool m_Running;

        public HandlerNode(int id, string handlerName, Node child)
        {
            m_Id = id;
            m_HandlerName = handlerName;
            m_Child = child;
        }

        public override BehaveResult Tick(Tree tree)
        {
            if (!m_Bound)
            {
                m_Bound = true;
                MethodInfo method = tree.Agent.GetType().GetMethod(m_HandlerName,
                    BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { typeof(Tree) }, null);
                if (method != null && method.ReturnType == typeof(BehaveResult))
                {
                    m_Handler = (Func<Tree, BehaveResult>)Delegate.CreateDelegate(typeof(Func<Tree, BehaveResult>), tree.Agent, method);
                }
            }
            tree.ActiveID = m_Id;
            BehaveResult result = m_Handler != null ? m_Handler(tree) : tree.Agent.Tick(tree, !m_Running);
            m_Running = result == BehaveResult.Running;
            if (m_Child == null || result != BehaveResult.Success)
            {
                if (result == BehaveResult.Failure && m_Child != null)
                {
                    m_Child.Reset(tree);
                }
                return result;
            }
            return m_Child.Tick(tree);
        }

        public override void Reset(Tree tree)
        {
            if (m_Child != null)
            {
                m_Child.Reset(tree);
            }
            if (m_Running)
            {
                m_Running = false;
                tree.ActiveID = m_Id;
                tree.Agent.Reset(tree);
            }
        }
    }

    // Sequence (stops at the first failure) or selector (stops at the first success); a running child is resumed next tick.
    internal class CompositeNode : Node
    {
        private readonly Node[] m_Children;
        private readonly BehaveResult m_StopOn;
        private int m_Current;

        public CompositeNode(BehaveResult stopOn, Node[] children)
        {
            m_StopOn = stopOn;
            m_Children = children;
        }

        public override BehaveResult Tick(Tree tree)
        {
            for (int i = m_Current; i < m_Children.Length; i++)
            {
                BehaveResult result = m_Children[i].Tick(tree);
                if (result == BehaveResult.Running)
                {
                    m_Current = i;
                    return BehaveResult.Running;
                }
                if (result == m_StopOn)
                {
                    Reset(tree);
                    return result;
                }
            }
            Reset(tree);
            return m_StopOn == BehaveResult.Failure ? BehaveResult.Success : BehaveResult.Failure;
        }

        public override void Reset(Tree tree)
        {
            for (int i = m_Current; i < m_Children.Length; i++)
            {
                m_Children[i].Reset(tree);
            }
            m_Current = 0;
        }
    }

    // Runs its child and reports success whatever the child did (running stays running).
    internal class SucceedNode : Node
    {
        private readonly Node m_Child;

        public SucceedNode(Node child)
        {
            m_Child = child;
        }

        public override BehaveResult Tick(Tree tree)
        {
            return m_Child.Tick(tree) == BehaveResult.Running ? BehaveResult.Running : BehaveResult.Success;
        }

        public override void Reset(Tree tree)
        {
            m_Child.Reset(tree);
        }
    }
}
