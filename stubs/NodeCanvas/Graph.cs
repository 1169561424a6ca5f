// Stand-in for NodeCanvas.Framework Graph, Node, GraphOwner and GraphOwner<T> (written from the game's calls).
using System.Collections.Generic;
using UnityEngine;

namespace NodeCanvas.Framework
{
    /// <summary>A graph asset. StartGraph takes the agent and blackboard and calls OnGraphStarted on the graph, then
    /// on every node; UpdateGraph runs while it is running; Stop calls OnGraphStoped on every node, then the graph.</summary>
    public abstract class Graph : ScriptableObject
    {
        public readonly List<Node> allNodes = new List<Node>();

        public Component agent { get; private set; }

        public IBlackboard blackboard { get; private set; }

        public bool isRunning { get; private set; }

        public T AddNode<T>(T node) where T : Node
        {
            node.graph = this;
            allNodes.Add(node);
            return node;
        }

        public void StartGraph(Component agent, IBlackboard blackboard)
        {
            if (isRunning)
            {
                return;
            }
            this.agent = agent;
            this.blackboard = blackboard;
            isRunning = true;
            OnGraphStarted();
            foreach (Node node in allNodes.ToArray())
            {
                node.OnGraphStarted();
            }
        }

        public void UpdateGraph()
        {
            if (isRunning)
            {
                OnGraphUpdate();
            }
        }

        public void Stop()
        {
            if (!isRunning)
            {
                return;
            }
            isRunning = false;
            foreach (Node node in allNodes.ToArray())
            {
                node.OnGraphStoped();
            }
            OnGraphStoped();
        }

        protected virtual void OnGraphStarted()
        {
        }

        protected virtual void OnGraphUpdate()
        {
        }

        protected virtual void OnGraphStoped()
        {
        }
    }

    /// <summary>A node of a graph; sees the running graph's blackboard.</summary>
    public abstract class Node
    {
        public Graph graph;

        public IBlackboard graphBlackboard
        {
            get { return graph.blackboard; }
        }

        public virtual void OnGraphStarted()
        {
        }

        public virtual void OnGraphStoped()
        {
        }
    }

    /// <summary>Runs a graph on its GameObject with its blackboard: starts it at Start and on each later OnEnable,
    /// updates it every frame, stops it on OnDisable and OnDestroy. With no graph (or a destroyed one) it does
    /// nothing. Assigning another graph stops the previous one.</summary>
    public abstract class GraphOwner : MonoBehaviour
    {
        private Graph _graph;
        private bool started;

        public IBlackboard blackboard { get; set; }

        public Graph graph
        {
            get { return _graph; }
            set
            {
                if (_graph != null && _graph != value)
                {
                    _graph.Stop();
                }
                _graph = value;
            }
        }

        public bool isRunning
        {
            get { return graph != null && graph.isRunning; }
        }

        public virtual void StartBehaviour()
        {
            if (graph != null)
            {
                graph.StartGraph(this, blackboard);
            }
        }

        public void StopBehaviour()
        {
            if (graph != null)
            {
                graph.Stop();
            }
        }

        protected void Start()
        {
            started = true;
            StartBehaviour();
        }

        protected void OnEnable()
        {
            if (started)
            {
                StartBehaviour();
            }
        }

        protected void Update()
        {
            if (graph != null)
            {
                graph.UpdateGraph();
            }
        }

        protected void OnDisable()
        {
            StopBehaviour();
        }

        protected void OnDestroy()
        {
            StopBehaviour();
        }
    }

    /// <summary>A graph owner whose graph is a T, read and set as behaviour.</summary>
    public abstract class GraphOwner<T> : GraphOwner where T : Graph
    {
        public T behaviour
        {
            get { return (T)graph; }
            set { graph = value; }
        }
    }
}
