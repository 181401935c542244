// SportDocTrainingPlan names these namespaces in its usings; no type of them is used.
namespace spro2.Code
{
}

namespace spro2.Session
{
}
