/*
 * Gives data containers a ScriptableObject base whose five virtual lifecycle hooks do nothing, so
 * subclasses override only the hooks they use.
 */
using UnityEngine;

namespace Assets.Source.DataControl.Base
{
    /// <summary>
    /// Base data container
    /// </summary>
    public class BaseDataContainer : ScriptableObject
    {

        public virtual void initializeContainer() { }

        public virtual void updateEditor() { }

        public virtual void saveContainer() { }

        public virtual void loadContainer() { }

        public virtual void createContainerData() { }
    }
}
