/*
 * Keeps one lazily created instance of each of ten table models and hands it out through a
 * matching getter. Each getter checks its private field, builds the model with its parameterless
 * constructor on the first call, stores it, and returns that stored object on every later call.
 * Separate LocalModelManager objects each keep their own models. Nothing here loads data into a
 * model or clears a field, so a model lasts as long as the manager that created it.
 */
using LocalModels.Model;

namespace LocalModels
{
   public class LocalModelManager 
   {
       /// <summary>
       /// Each of these fields stays null until its getter first runs; read them only through the
       /// getters, because direct access before that point sees null.
       /// </summary>
       private BoxReward_ItemModel BoxReward_ItemModelInstance;
       private Language_ItemModel Language_ItemModelInstance;
       private Actor_ItemModel Actor_ItemModelInstance;
       private EndLessLevel_GroupModel EndLessLevel_GroupModelInstance;
       private BoxReward_TempModel BoxReward_TempModelInstance;
       private EndLessLevel_ItemModel EndLessLevel_ItemModelInstance;
       private Level_ItemModel Level_ItemModelInstance;
       private Language_ConfigModel Language_ConfigModelInstance;
       private ColorGroup_ItemModel ColorGroup_ItemModelInstance;
       private BoxReward_RewardModel BoxReward_RewardModelInstance;

       /// <summary>
       /// Example: the first call finds the field null, builds a BoxReward_ItemModel and stores it;
       /// a second call skips the branch and returns that same object, so changes made through one
       /// caller are seen by every other caller.
       /// </summary>
       public BoxReward_ItemModel GetBoxReward_ItemModelInstance()
       {
           if(BoxReward_ItemModelInstance == null)
           {
              BoxReward_ItemModelInstance = new BoxReward_ItemModel();
           }
           return BoxReward_ItemModelInstance;
           
       }
       public Language_ItemModel GetLanguage_ItemModelInstance()
       {
           if(Language_ItemModelInstance == null)
           {
              Language_ItemModelInstance = new Language_ItemModel();
           }
           return Language_ItemModelInstance;
           
       }
       public Actor_ItemModel GetActor_ItemModelInstance()
       {
           if(Actor_ItemModelInstance == null)
           {
              Actor_ItemModelInstance = new Actor_ItemModel();
           }
           return Actor_ItemModelInstance;
           
       }
       /// <summary>
       /// Follows the same check, create and store steps as the getters above; only the model type
       /// differs.
       /// </summary>
       public EndLessLevel_GroupModel GetEndLessLevel_GroupModelInstance()
       {
           if(EndLessLevel_GroupModelInstance == null)
           {
              EndLessLevel_GroupModelInstance = new EndLessLevel_GroupModel();
           }
           return EndLessLevel_GroupModelInstance;
           
       }
       public BoxReward_TempModel GetBoxReward_TempModelInstance()
       {
           if(BoxReward_TempModelInstance == null)
           {
              BoxReward_TempModelInstance = new BoxReward_TempModel();
           }
           return BoxReward_TempModelInstance;
           
       }
       public EndLessLevel_ItemModel GetEndLessLevel_ItemModelInstance()
       {
           if(EndLessLevel_ItemModelInstance == null)
           {
              EndLessLevel_ItemModelInstance = new EndLessLevel_ItemModel();
           }
           return EndLessLevel_ItemModelInstance;
           
       }
       /// <summary>
       /// The model is created here only on demand, so a manager that never calls this getter never
       /// builds a Level_ItemModel.
       /// </summary>
       public Level_ItemModel GetLevel_ItemModelInstance()
       {
           if(Level_ItemModelInstance == null)
           {
              Level_ItemModelInstance = new Level_ItemModel();
           }
           return Level_ItemModelInstance;
           
       }
       public Language_ConfigModel GetLanguage_ConfigModelInstance()
       {
           if(Language_ConfigModelInstance == null)
           {
              Language_ConfigModelInstance = new Language_ConfigModel();
           }
           return Language_ConfigModelInstance;
           
       }
       public ColorGroup_ItemModel GetColorGroup_ItemModelInstance()
       {
           if(ColorGroup_ItemModelInstance == null)
           {
              ColorGroup_ItemModelInstance = new ColorGroup_ItemModel();
           }
           return ColorGroup_ItemModelInstance;
           
       }
       /// <summary>
       /// Last of the ten getters; a new model type needs its own field plus a getter written the
       /// same way.
       /// </summary>
       public BoxReward_RewardModel GetBoxReward_RewardModelInstance()
       {
           if(BoxReward_RewardModelInstance == null)
           {
              BoxReward_RewardModelInstance = new BoxReward_RewardModel();
           }
           return BoxReward_RewardModelInstance;
           
       }
   }
}
