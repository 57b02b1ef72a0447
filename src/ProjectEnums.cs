/*
 * Holds no members; only an empty public constructor is declared.
 */
namespace LMSAdapter
{
    class ProjectEnums
    {
        //Default Constructor...
        public ProjectEnums()
        {

        }
    }
}
