// Framework replacement: Cyrotor.Unity.Game.Orders.Order, a player's request to change the
// game; it travels packed from client to server and back, and its path names who handles it.
namespace Cyrotor.Unity.Game.Orders
{
    using System;
    using System.IO;

    /// <summary>
    /// Base of orders: the empire that gives it and the path of its handler,
    /// "Department/OrderName".
    /// </summary>
    public abstract class Order
    {
        protected Order(int empireIndex)
        {
            this.EmpireIndex = empireIndex;
        }

        /// <summary>
        /// Who may set a field of an order as it travels.
        /// </summary>
        public enum Control
        {
            Client,
            Server,
            Both,
            Mutable,
            MutableOrEmpty,
            Immutable,
            GameEntity,
            DataAuthorization,
            Template,
        }

        public int EmpireIndex { get; private set; }

        public abstract StaticString Path { get; }

        public virtual void Pack(BinaryWriter writer)
        {
            writer.Write(this.EmpireIndex);
        }

        public virtual void Unpack(BinaryReader reader)
        {
            this.EmpireIndex = reader.ReadInt32();
        }

        public override string ToString()
        {
            return this.GetType().Name;
        }

        /// <summary>
        /// Marks how a field of the order flows.
        /// </summary>
        [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
        public sealed class FlowAttribute : Attribute
        {
            public FlowAttribute(Control control)
            {
                this.Control = control;
            }

            public Control Control { get; private set; }
        }
    }
}
