/*
 * Stores a delay count in a1 of an otherwise zero coefficient set and passes it on with tag 2.
 * Counts above 65535 become 0 rather than being clamped to 65535.
 */
using System;

namespace MELDARIA.A5000.Data
{
    public class DelayCoef : EQCoef
    {
        public DelayCoef()
            : base()
        {
            m_coef.a0 = 0.0;
        }

        public void Calc(int dDelay)
        {
            if (dDelay > 65535)
            {
                dDelay = 0;
            }

            m_coef.a0 = 0.0;
            m_coef.a1 = dDelay;
            m_coef.a2 = 0.0;
            m_coef.b1 = 0.0;
            m_coef.b2 = 0.0;
        }

        public override void Apply(Action<COEF, int> dlgOperation)
        {
            dlgOperation(m_coef, 2);
        }
    }
}
