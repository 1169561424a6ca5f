// Stand-in for NodeCanvas.Framework Task, ActionTask and ConditionTask (written from the game's calls).
using System;
using System.Reflection;
using UnityEngine;

namespace NodeCanvas.Framework
{
    /// <summary>Base of tasks. A new task gets an empty BBParameter in each of its BBParameter fields left null;
    /// SetOwnerSystem gives it its agent and blackboard and binds those parameters to the blackboard.</summary>
    public abstract class Task
    {
        public Component agent { get; private set; }

        public IBlackboard blackboard { get; private set; }

        protected Task()
        {
            foreach (FieldInfo field in ParameterFields())
            {
                if (field.GetValue(this) == null)
                {
                    field.SetValue(this, Activator.CreateInstance(field.FieldType));
                }
            }
        }

        public void SetOwnerSystem(Component agent, IBlackboard blackboard)
        {
            this.agent = agent;
            this.blackboard = blackboard;
            foreach (FieldInfo field in ParameterFields())
            {
                ((BBParameter)field.GetValue(this)).bb = blackboard;
            }
        }

        private FieldInfo[] ParameterFields()
        {
            return Array.FindAll(GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic),
                f => typeof(BBParameter).IsAssignableFrom(f.FieldType));
        }
    }

    /// <summary>An action. The first ExecuteAction binds it and calls OnExecute; while it stays Running, each later
    /// ExecuteAction calls OnUpdate. EndAction(bool) ends it as Success or Failure and calls OnStop; the next
    /// ExecuteAction starts it again.</summary>
    public abstract class ActionTask : Task
    {
        private Status status = Status.Resting;
        private float startTime;

        public bool isRunning
        {
            get { return status == Status.Running; }
        }

        public float elapsedTime
        {
            get { return isRunning ? Time.time - startTime : 0f; }
        }

        public Status ExecuteAction(Component agent, IBlackboard blackboard)
        {
            if (!isRunning)
            {
                SetOwnerSystem(agent, blackboard);
                status = Status.Running;
                startTime = Time.time;
                OnExecute();
            }
            else
            {
                OnUpdate();
            }
            return status;
        }

        public void EndAction()
        {
            EndAction(true);
        }

        public void EndAction(bool success)
        {
            if (!isRunning)
            {
                return;
            }
            status = success ? Status.Success : Status.Failure;
            OnStop();
        }

        protected virtual void OnExecute()
        {
        }

        protected virtual void OnUpdate()
        {
        }

        protected virtual void OnStop()
        {
        }
    }

    /// <summary>A condition: CheckCondition binds it and answers OnCheck, negated when invert is set.</summary>
    public abstract class ConditionTask : Task
    {
        public bool invert;

        public bool CheckCondition(Component agent, IBlackboard blackboard)
        {
            SetOwnerSystem(agent, blackboard);
            return OnCheck() != invert;
        }

        protected abstract bool OnCheck();
    }
}
