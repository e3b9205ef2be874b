using System;
using System.Collections.Generic;
using Jalrenor.DataContracts;
using Jalrenor.Gui.Dashboard.Common.ViewModels.DialogEditor;

namespace Jalrenor.Gui.Dashboard.Common.Services.DialogEditor {
    /// <summary>
    /// Gets the IEditableEntity collection containing the changes implemented in the clients since the last updated event
    /// </summary>
    public interface IEditableEntityCollectionProvider<TEntity, TModel>
        where TEntity : IEditableEntity where TModel : DeletableEntity, IIdentifiable {
        /// <summary>
        /// compare matches an entity to a model, update applies a model to an entity, and create
        /// builds an entity from a model.
        /// </summary>
        IList<TEntity> GetCollection(IList<TEntity> entities, IList<TModel> models, Func<TEntity, TModel, bool> compare,
            Action<TEntity, TModel> update, Func<TModel, TEntity> create);

        /// <summary>
        /// The reset variant takes only models and create, with no existing entities to match.
        /// </summary>
        IList<TEntity> GetCollectionReset(IList<TModel> models, Func<TModel, TEntity> create);
    }
}
