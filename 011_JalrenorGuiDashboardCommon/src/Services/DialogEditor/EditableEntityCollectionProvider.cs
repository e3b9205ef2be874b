/*
 * Merges incoming models into a copy of the current editable entities. Each model is matched by Id
 * or, for unsaved entities, by the caller's compare function.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Jalrenor.DataContracts;
using Jalrenor.Gui.Dashboard.Common.ViewModels.DialogEditor;

namespace Jalrenor.Gui.Dashboard.Common.Services.DialogEditor;

public class EditableEntityCollectionProvider<TEntity, TModel>
    : IEditableEntityCollectionProvider<TEntity, TModel>
    where TEntity : class, IEditableEntity
    where TModel : DeletableEntity, IIdentifiable
{
    public IList<TEntity> GetCollection(IList<TEntity>? entities, IList<TModel> models,
        Func<TEntity, TModel, bool> compare, Action<TEntity, TModel> update, Func<TModel, TEntity> create)
    {
        ArgumentNullException.ThrowIfNull(update);
        ArgumentNullException.ThrowIfNull(create);

        var viewModels = entities is not null ? new List<TEntity>(entities) : new List<TEntity>();

        foreach (var model in models)
        {
            // compare runs only for entities with NewRecord set, and the first match wins. A
            // matched model with Deleted status removes the entity, and any other status updates
            // it.
            var item = viewModels.Find(entity => entity.Id == model.Id || (entity.NewRecord && compare(entity, model)));
            if (item is not null)
            {
                if (model.Status == EntityStatus.Deleted)
                {
                    viewModels.Remove(item);
                }
                else
                {
                    update(item, model);
                }
            }
            else if (model.Status == EntityStatus.Undefined)
            {
                // An unmatched model is created only when its status is Undefined, so an unmatched
                // Deleted model is ignored.
                var newItem = create(model);
                viewModels.Add(newItem);
            }
        }

        return viewModels;
    }

    public IList<TEntity> GetCollectionReset(IList<TModel> models, Func<TModel, TEntity> create)
    {
        // Drops every model whose status is not Undefined and builds a fresh entity for each one
        // left, ignoring current entities.
        return models
            .Where(m => m.Status == EntityStatus.Undefined)
            .ToList()
            .Select(create)
            .ToList();
    }
}
