using System;
using System.Windows;
using System.Windows.Markup;

namespace GalviRa
{
    /// <summary>
    /// Contains a bound value.
    /// </summary>
    public class ObjectBinder : Freezable
    {
        #region Properties

        /// <summary>
        /// The BoundObject property.
        /// </summary>
        public static readonly DependencyProperty BoundObjectProperty = DependencyProperty.Register("BoundObject", typeof(object), typeof(ObjectBinder), new PropertyMetadata(null));

        #endregion

        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="ObjectBinder"/> class.
        /// </summary>
        public ObjectBinder()
            : base()
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the object.
        /// </summary>
        /// <value>
        /// The object.
        /// </value>
        public object BoundObject { get { return GetBoundObject(this); } set { SetBoundObject(this, value); } }

        #endregion

        #region Overrides of Freezable

        /// <summary>
        /// When implemented in a derived class, creates a new instance of the <see cref="T:System.Windows.Freezable"/> derived class.
        /// </summary>
        /// <returns>
        /// The new instance.
        /// </returns>
        protected override Freezable CreateInstanceCore()
        {
            return (Freezable)Activator.CreateInstance(this.GetType());
        }

        /// <summary>
        /// Makes the instance a deep copy of the specified <see cref="T:System.Windows.Freezable"/>.
        /// <remarks>
        /// Makes the instance a clone (deep copy) of the specified <see cref="T:System.Windows.Freezable"/> using current values (instead of default ones).
        /// </remarks>
        /// </summary>
        /// <param name="sourceFreezable">The <see cref="T:System.Windows.Freezable"/> to clone.</param>
        protected sealed override void CloneCore(Freezable sourceFreezable)
        {
            base.CloneCore(sourceFreezable);
        }

        #endregion
        #region Properties - Accessors

        /// <summary>
        /// Gets the bound object.
        /// </summary>
        /// <param name="binder">The binder.</param>
        /// <returns>the object.</returns>
        public static object GetBoundObject(ObjectBinder binder)
        {
            if (null == binder)
            {
                throw new ArgumentNullException("binder");
            }

            return binder.GetValue(BoundObjectProperty);
        }

        /// <summary>
        /// Sets the bound object.
        /// </summary>
        /// <param name="binder">The binder.</param>
        /// <param name="value">The value.</param>
        public static void SetBoundObject(ObjectBinder binder, object value)
        {
            if (null == binder)
            {
                throw new ArgumentNullException("binder");
            }

            binder.SetValue(BoundObjectProperty, value);
        }

        #endregion

    }

}
