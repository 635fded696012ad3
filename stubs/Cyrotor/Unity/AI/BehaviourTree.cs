// Framework replacement: Cyrotor.Unity.AI.BehaviourTree, behaviour trees: a tree of nodes read
// from XML (each element names its node's type, its attributes set the node's properties), run
// from its root with the variables that its nodes read and write.
namespace Cyrotor.Unity.AI.BehaviourTree
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Globalization;
    using System.Linq;
    using System.Reflection;
    using System.Xml;
    using System.Xml.Linq;
    using System.Xml.Schema;
    using System.Xml.Serialization;

    using Cyrotor.Unity.Framework;

    /// <summary>
    /// What a node's run gives.
    /// </summary>
    public enum State
    {
        Success,
        Failure,
        Running,
    }

    /// <summary>
    /// A behaviour tree: a datatable element (&lt;Tree Name="..."&gt; holding its root node's element),
    /// or a tree that runs the root of another for its own variables.
    /// </summary>
    public class BehaviourTree : IDatatableElement, IXmlSerializable
    {
        public BehaviourTree()
        {
            this.Variables = new Dictionary<string, object>();
        }

        public StaticString Name { get; private set; }

        public BehaviourTreeNode Root { get; private set; }

        public Dictionary<string, object> Variables { get; private set; }

        /// <summary>
        /// Gets what the last run gave.
        /// </summary>
        public State State { get; private set; }

        /// <summary>
        /// Takes the nodes of a tree read from the datatables; the nodes are shared, the variables
        /// are this tree's own.
        /// </summary>
        public void Load(BehaviourTree definition)
        {
            this.Name = definition.Name;
            this.Root = definition.Root;
            this.Variables.Clear();
        }

        public bool Initialize()
        {
            return this.Root != null && this.Root.Initialize(this);
        }

        public State Execute(params object[] parameters)
        {
            this.State = this.Root.Execute(this, parameters);
            return this.State;
        }

        XmlSchema IXmlSerializable.GetSchema()
        {
            return null;
        }

        void IXmlSerializable.ReadXml(XmlReader reader)
        {
            XElement element = (XElement)XNode.ReadFrom(reader);
            this.Name = (string)element.Attribute("Name");
            this.Root = BehaviourTreeNode.Read(element.Elements().Single());
        }

        void IXmlSerializable.WriteXml(XmlWriter writer)
        {
            throw new NotSupportedException("Behaviour trees are read from the datatables only.");
        }
    }

    /// <summary>
    /// A node of a behaviour tree; it gets the tree it runs for.
    /// </summary>
    public abstract class BehaviourTreeNode
    {
        public virtual bool Initialize(BehaviourTree behaviourTree)
        {
            return true;
        }

        public abstract State Execute(BehaviourTree behaviourTree, params object[] parameters);

        /// <summary>
        /// Makes the node that an element names, with the properties its attributes set and, for a
        /// composite, the children its elements hold.
        /// </summary>
        internal static BehaviourTreeNode Read(XElement element)
        {
            Type type = AppDomain.CurrentDomain.GetAssemblies()
                .SelectMany(assembly => assembly.GetTypes())
                .FirstOrDefault(item => item.Name == element.Name.LocalName && typeof(BehaviourTreeNode).IsAssignableFrom(item) && !item.IsAbstract);
            if (type == null)
            {
                throw new TypeLoadException(string.Format("No behaviour tree node '{0}'.", element.Name.LocalName));
            }

            BehaviourTreeNode node = (BehaviourTreeNode)Activator.CreateInstance(type);
            foreach (XAttribute attribute in element.Attributes())
            {
                PropertyInfo property = type.GetProperty(attribute.Name.LocalName, BindingFlags.Instance | BindingFlags.Public);
                if (property == null)
                {
                    throw new XmlException(string.Format("The node '{0}' has no property '{1}'.", type.Name, attribute.Name.LocalName));
                }

                property.SetValue(node, TypeDescriptor.GetConverter(property.PropertyType).ConvertFromString(null, CultureInfo.InvariantCulture, attribute.Value));
            }

            BehaviourTreeNodeComposite composite = node as BehaviourTreeNodeComposite;
            if (composite != null)
            {
                composite.Children = element.Elements().Select(BehaviourTreeNode.Read).ToArray();
            }

            return node;
        }
    }

    /// <summary>
    /// A node that runs its children in turn.
    /// </summary>
    public abstract class BehaviourTreeNodeComposite : BehaviourTreeNode
    {
        public BehaviourTreeNode[] Children { get; internal set; }

        public override bool Initialize(BehaviourTree behaviourTree)
        {
            return this.Children.All(child => child.Initialize(behaviourTree));
        }
    }

    /// <summary>
    /// Runs its children in turn while they succeed: it fails or runs with the first that does.
    /// </summary>
    public class BehaviourTreeNodeSequence : BehaviourTreeNodeComposite
    {
        public override State Execute(BehaviourTree behaviourTree, params object[] parameters)
        {
            foreach (BehaviourTreeNode child in this.Children)
            {
                State state = child.Execute(behaviourTree, parameters);
                if (state != State.Success)
                {
                    return state;
                }
            }

            return State.Success;
        }
    }

    /// <summary>
    /// Runs its children in turn while they fail: it succeeds or runs with the first that does.
    /// </summary>
    public class BehaviourTreeNodeSelector : BehaviourTreeNodeComposite
    {
        public override State Execute(BehaviourTree behaviourTree, params object[] parameters)
        {
            foreach (BehaviourTreeNode child in this.Children)
            {
                State state = child.Execute(behaviourTree, parameters);
                if (state != State.Failure)
                {
                    return state;
                }
            }

            return State.Failure;
        }
    }
}
