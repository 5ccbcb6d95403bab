/*
 * Walks from a project entity up its chain of ParentSummary links to the top, handing each entity
 * on the way to the ProcessProjectEntity callback. The flag decides whether the walk begins at the
 * given entity or at its parent, and the static Navigate builds a navigator and runs it in one
 * call.
 */
namespace Selledor.Baseline.ProjectModel
{
    public class BackwardNavigator
    {
        ProjectEntity _initialEntity;
        ProcessProjectEntity _processProjectEntity;
        bool _processInitalEntity = false; 

        public BackwardNavigator(ProjectEntity initialEntity, ProcessProjectEntity processProjectEntity, bool processInitialEntity)
        {
            _initialEntity = initialEntity;
            _processProjectEntity = processProjectEntity;
            _processInitalEntity = processInitialEntity; 
        }

        public void Navigate()
        {
            // Skipping moves up one level only when a parent exists, so an entity with no parent
            // is still processed.
            if (!_processInitalEntity)
            {
                if (_initialEntity.ParentSummary != null)
                {
                    _initialEntity = _initialEntity.ParentSummary;
                }
            }

            // The field itself serves as the cursor, so it is null once the walk ends.
            while (_initialEntity != null)
            {
                _processProjectEntity(_initialEntity);
                _initialEntity = _initialEntity.ParentSummary;
            }
        }

        public static void Navigate(ProjectEntity initialEntity, ProcessProjectEntity processProjectEntity, bool processInitialEntity)
        {
            BackwardNavigator nav = new BackwardNavigator(initialEntity, processProjectEntity, processInitialEntity);
            nav.Navigate();
        }
    }
}
