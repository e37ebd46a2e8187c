/*
 * Keeps the form's matrix wrappers in the order CALLAZA_Form adds them while loading its
 * definition, and finds one by its matrix UID. Callers look matrices up by UID, count or enumerate
 * them, and can enable a matrix before filling it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CALLAZA.Base.Form;

namespace CALLAZA.Base
{
    /// <summary>
    /// Matice formy podla UID polozky.
    /// </summary>
    public class CALLAZA_Matrixes : IEnumerable
    {
        private readonly List<CALLAZA_Matrix> callaza_i_lMatrixes = new List<CALLAZA_Matrix>();

        /// <summary>
        /// The indexer is renamed because the class also has a method named Item, and an indexer
        /// with its default name Item would clash with that method.
        /// </summary>
        [System.Runtime.CompilerServices.IndexerName("CALLAZA_p_Item")]
        public CALLAZA_Matrix this[string callaza_a_sMatrixUID]
        {
            get
            {
                // Linear search with an exact, case-sensitive UID comparison; the first match
                // wins, and an unknown UID throws ArgumentException rather than returning null.
                foreach (CALLAZA_Matrix callaza_loc_Matrix in this.callaza_i_lMatrixes)
                    if (callaza_loc_Matrix.CALLAZA_p_MatrixUID == callaza_a_sMatrixUID)
                        return callaza_loc_Matrix;
                throw new ArgumentException("Matrix '" + callaza_a_sMatrixUID + "' is not on the form.");
            }
        }

        public CALLAZA_Matrix Item(string callaza_a_sMatrixUID)
        {
            return this[callaza_a_sMatrixUID];
        }

        public int Count
        {
            get { return this.callaza_i_lMatrixes.Count; }
        }

        /// <summary>
        /// Povoli maticu (pred jej naplnenim).
        /// </summary>
        public void CALLAZA_m_SwitchMatrixEnable(CALLAZA_Matrix callaza_a_clsMatrix)
        {
            callaza_a_clsMatrix.CALLAZA_p_SboItem.Enabled = true;
        }

        public void CALLAZA_m_SwitchMatrixEnable(string callaza_a_sMatrixUID)
        {
            this.CALLAZA_m_SwitchMatrixEnable(this[callaza_a_sMatrixUID]);
        }

        internal void CALLAZA_m_Add(CALLAZA_Matrix callaza_a_clsMatrix)
        {
            this.callaza_i_lMatrixes.Add(callaza_a_clsMatrix);
        }

        public IEnumerator GetEnumerator()
        {
            return this.callaza_i_lMatrixes.GetEnumerator();
        }
    }
}
