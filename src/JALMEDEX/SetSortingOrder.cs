/*
 * On Start, sets this object's MeshRenderer sorting order to the configured value; without a
 * MeshRenderer it does nothing.
 */
using UnityEngine;

namespace JALMEDEX {
    public class SetSortingOrder : MonoBehaviour {

        public int order = 100;

        // Use this for initialization
        void Start() {

            MeshRenderer meshRenderer = this.GetComponent<MeshRenderer>();
            if (meshRenderer != null) {
                meshRenderer.sortingOrder = order;
            }
        }
    }
}
