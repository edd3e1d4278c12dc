/*
 * Holds two integers, set only by the constructor and exposed through get-only properties, so
 * their values stay fixed for the object's lifetime.
 */
namespace Syrofen.Calculations.Pressure.NumericalEngine
{
    public class CheckValveWithWye
    {
        int m_checkValveLandaVioion;
        int m_pipeWithWye;

        public CheckValveWithWye(int checkValveLandaVioion, int pipeWithWye)
        {
            m_checkValveLandaVioion = checkValveLandaVioion;
            m_pipeWithWye = pipeWithWye;
        }

        public int CheckValveLandaVioion { get { return m_checkValveLandaVioion; } }
        public int PipeWithWye { get { return m_pipeWithWye; } }
    }
}
